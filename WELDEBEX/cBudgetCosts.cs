using System;
using System.Data;
using System.Windows.Forms;
using JTDBConn;
using System.Collections;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    /// <summary>
    /// Costs
    /// </summary>
    public class cBudgetCosts : IDisposable
    {
        //Class for database connections and transactions
        cDBConn activeconn;

        //Class that handles table relationships
        cRelTables relobj;

        //ArrayList for where and sort conditions
        ArrayList a_where, a_sort;

        //Budget rows already added for costs without a budget
        private Hashtable nullbudgets;

        //Calling equipment object
        private string s_callingobj;

        /// <summary>
        /// Resource flags gate the job sub-queries by restype: pers for restype P, res for R, div
        /// for D. Status flags gate which source methods GetData calls. All start true,
        /// GetSelectedCostData may clear them, and they stay set on the instance for any later
        /// call.
        /// </summary>
        private bool b_showpers = true,
                     b_showres = true,
                     b_showdiv = true,
                     b_showplanned = true,
                     b_showincurred = true,
                     b_showinvoiced = true;
        /// <summary>
        /// s_whererestype collects the kost.kode and kost.lager filters built in GetCostData and is
        /// added only to the job, withdrawal and maintenance-action queries. s_calltype is written
        /// literally into each row's calltype column. s_faktstatus is appended right after
        /// bilag.status, so it must be a complete condition tail. The three SQL fragments are
        /// filled in by the constructor and end with a comma so they can sit inside a select list.
        /// </summary>
        private string s_whererestype = "", s_calltype = "null",
                   s_faktstatus = "in ('ATT','GOD')",
                   s_utssql = "", s_prosql = "", s_prosqlnull = "";
        /// <summary>
        /// When true, costs are grouped under budget rows and the dataset needs the tables made by
        /// CreateDataSet; when false, GetCostData makes a single pass into a table named kostnader.
        /// </summary>
        private bool b_showbudget = true;

        //dataset with data for budget and costs
        private DataSet ds_data;
        //Property for returning dataset with data for budget and costs
        public DataSet DSData
        {
            get
            {
                // ds_data is assigned only by the two constructors that take a budget flag, so
                // this returns null after the single-argument constructor.
                return ds_data;
            }
        }
        
        /// <summary>
        /// Get invoice costs
        /// </summary>
        /// <param name="ds">Data set</param>
        /// <param name="s_costtable">Costtable</param>
        /// <param name="s_budsjettobjekt_in">Budget object</param>
        /// <param name="s_wherebudsjett">Where clause budget</param>
        /// <param name="s_whereobj">Where clause equipment</param>
        private void GetCostsFromInvoiceLines(ref DataSet ds, string s_costtable, string s_budsjettobjekt_in, string s_wherebudsjett, string s_whereobj)
        {
            // Runs eight voucher queries, keyed BILAG1- to BILAG8-, into s_costtable. They come in
            // pairs: the odd one joins a voucher line straight to an utstyr row through
            // kost.jobt_objectid, and the even one reaches utstyr through the t24jobb_historikk
            // row that kost.jobt_objectid names. The pairs differ in how the line relates to an
            // order line: none, an order line without store link, a store order line that is not a
            // FIFO source, and a FIFO source. A non-OK result ends the method after a message,
            // keeping the rows already loaded.
            string s_err = "OK";

            try
            {
                string s_koststatus = "Fakturerte kostnader";
                // s_pabegynt holds the bud_objid expression for each query in turn and is rebuilt
                // before every query, because the column that carries the equipment id changes.
                string s_pabegynt = "0";

                //Replace objectid field with the job object of the voucher line
                s_whereobj = s_whereobj.Replace("kost.objectid", "kost.jobt_objectid");

                //Replace konto and kostnadssted as only valid for t149historikk rows which is the case for bilag
                s_wherebudsjett = s_wherebudsjett.Replace("kost.konto", "kost.aktivitets_kode");
                s_wherebudsjett = s_wherebudsjett.Replace("kost.kostnadssted", "kost.objekt_kode");
                
                // Two copies of the base filter are kept because the direct-equipment queries and
                // the job-history queries need different object conditions appended.
                string s_wherebudsjettJobbHist = s_wherebudsjett;
                string s_wherebudsjettUtstyr = s_wherebudsjett;

                s_whereobj = s_whereobj.Replace("kost.objectid", "kost.rel_objectid");

                //Sjekk om sqlen skal replaces med en imens for utstyr og en for jobb_historikk
                if (s_wherebudsjett.Length > 0)
                {
                    // The equipment filter arrives in the form kost.objectid in (select objid from
                    // utstyr where ...), as GetCostData and GetCostsForOneBudgetObject build it,
                    // and by now starts with kost.jobt_objectid. The job-history copy rewrites
                    // that head into kost.jobt_objectid in (select objectid from t24jobb_historikk
                    // where objid in (...)), and the extra closing bracket ends the inserted
                    // sub-select.
                    if (s_whereobj.Length > 0)
                    {
                        // With base filter B and equipment filter F, the equipment copy becomes "
                        // and B and (F)"; the leading and lets it follow the fixed join conditions
                        // at the end of each query.
                        s_wherebudsjettUtstyr = " and " + s_wherebudsjettUtstyr + " and (" + s_whereobj + ")";
                        s_wherebudsjettJobbHist = " and " + s_wherebudsjettJobbHist + " and (" + s_whereobj.Replace("kost.jobt_objectid", "kost.jobt_objectid in (select objectid from t24jobb_historikk where objid") + "))";
                    }
                    else
                    {
                        // No equipment filter: both copies carry only the base filter, prefixed
                        // with and.
                        s_wherebudsjettUtstyr = " and " + s_wherebudsjettUtstyr;
                        s_wherebudsjettJobbHist = " and " + s_wherebudsjettJobbHist;
                    }
                }
                else
                {
                    // No base filter: only the object condition is added. When both are empty the
                    // copies stay empty and the queries run with their fixed conditions alone.
                    if (s_whereobj.Length > 0)
                    {
                        s_wherebudsjettUtstyr = " and (" + s_whereobj + ")";
                        s_wherebudsjettJobbHist = " and (" + s_whereobj.Replace("kost.jobt_objectid", "kost.jobt_objectid in (select objectid from t24jobb_historikk where objid") + "))";
                    }
                }

                // s_extra is the short status text for koststatus_t, while s_prekode FAKT goes
                // into koststatus, which the fakt_costs expression column made by CreateDataSet
                // tests.
                string s_extra = "Fakturert";
                string s_prekode = "FAKT";
                // Only the display texts depend on the language; the koststatus code stays FAKT in
                // both, so the expression columns work either way.
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Invoice costs";
                    s_extra = "Invoiced";
                }

                // Get data from bilag for invoice
                string s_invoice = "select '" + s_calltype + "' calltype, 'BILAG1-' ||  " +
                  cDBFunctions.to_char("bilag.objectid") + " || " + cDBFunctions.to_char("kost.seq_nr") + @" key, 
                  bilag.objectid objectid, bilag.status status_k, 
                  '" + s_prekode + "' koststatus, '" + s_extra + "' koststatus_t, " +
                  "'FAKT' resobj_type, " + cDBFunctions.nvl("kost.aktivitets_kode", "'%'") + " konto, " + 
                  cDBFunctions.nvl("kost.objekt_kode", "'%'") + " kostnadssted, " +
                  cDBFunctions.nvl("kost.person_k", "'%'") + " person_k, " +
                  cDBFunctions.nvl("kost.firma_k", "'INTERN'") + @" firma_k, 
                  kost.jobt_objectid res_objectid, kost.oko_dato1 dato, kost.oko_aar oko_aar, 
                  kost.oko_periode oko_periode, " +
                  cDBFunctions.nvl("bilag.kategori", "'FAKTURA'") + " restype, ";
                s_invoice += @"kost.bestref_k kode, 
                  0 antall, 0 timer, '' lager, '' valuta_k, 
                  kost.tekst merknad, ";
                // s_prosql refers to alias jp, which these voucher queries do not have, so the
                // pro-code lookups read the same columns from the utstyr row instead.
                s_invoice += s_prosql.Replace("jp.", "uts.");
                // s_utssql adds the k1..k10 columns in the form the constructor chose from
                // UseCodeAndName.
                s_invoice += s_utssql;
                s_invoice += @"uts.navn uts_navn, uts.kategori uts_kategori, kost.objectid bilag_objectid, kost.seq_nr bilag_seq, null rekvisisjon, ";
                // s_invoice now holds the select list shared by all eight queries up to
                // rekvisisjon. Each query appends its own tail from bestref_k onward plus its FROM
                // and WHERE parts, and swaps the BILAG1- key prefix so keys from different queries
                // stay apart in the keyed cost table.
                string s_c1 = s_invoice;
                // s_budsjettobjekt_in is a literal object id, 0, or an SQL expression over
                // kost.objectid. Rewriting kost.objectid to the column that holds the equipment id
                // makes bud_objid evaluate per row; for example
                // jobt_dbpk.finnomradeobject(kost.objectid,...) becomes
                // jobt_dbpk.finnomradeobject(kost.jobt_objectid,...).
                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "kost.jobt_objectid");

                /*Skal bare hente ut data for drettelinker som er tilknyttet et objekt so må kan utføre budsjett, skal ikke hente bilag som
                 * er feilbokede og er tilknyttet bestillingslinjer, da kommer dette med i bestillingslinjene.*/
                s_c1 += @"'' bestref_k, 0 bestref_indeks, " + s_pabegynt + @" bud_objid, '" +
                  s_koststatus + "' kommer_fra, ";
                // BILAG1: voucher lines with no order-line reference (bestref_k null, or index
                // null or 0) whose jobt_objectid is itself an utstyr objid. Only vouchers whose
                // status meets s_faktstatus are read, and the amount is netto_belop as it stands.
                s_c1 += @"kost.prosj_ref prosj_ref, '' jobbnavn, 
                  kost.netto_belop pris from t156konteringselement kost, 
                  t155konteringsbilag bilag, utstyr uts where kost.objectid = bilag.objectid 
                  and bilag.status " + s_faktstatus + @" 
                  and (kost.bestref_k is null 
                  or kost.bestref_k_indeks is null or kost.bestref_k_indeks = 0) 
                  and uts.objid = kost.jobt_objectid " + s_wherebudsjettUtstyr;  
                string s_invoice_utstyr = s_c1;

                // GetDataSet returns OK on success and error text otherwise; the text is wrapped
                // in cDBException so the catch below shows it and the remaining queries are
                // skipped.
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_invoice_utstyr);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                // In the job-history queries kost.jobt_objectid is a t24jobb_historikk objectid,
                // so the budget-object expression is evaluated on uts.objid, the equipment the job
                // belongs to.
                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BILAG2: the same unlinked voucher lines, posted on a work order; prosj_ref falls
                // back to the job's prosjekt_k and jobbnavn comes from the job.
                s_c1 = s_invoice.Replace("BILAG1-", "BILAG2-") + @"'' bestref_k, 0 bestref_indeks, " + s_pabegynt + @" bud_objid, '" +
                  s_koststatus + @"' kommer_fra, 
                  nvl(kost.prosj_ref, job.prosjekt_k) prosj_ref, job.navn jobbnavn, 
                  kost.netto_belop pris from t156konteringselement kost, 
                  t155konteringsbilag bilag, t24jobb_historikk job, utstyr uts where kost.objectid = bilag.objectid and 
                  bilag.status " + s_faktstatus + @" and (kost.bestref_k is null 
                  or kost.bestref_k_indeks is null or kost.bestref_k_indeks = 0) 
                  and job.objectid = kost.jobt_objectid and job.objid = uts.objid " + s_wherebudsjettJobbHist;
                string s_invoice_jobb_hist = s_c1;
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_invoice_jobb_hist);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "kost.jobt_objectid");
                // BILAG3: voucher lines tied to an order line that has no store link (reslager_k
                // or resdel_k null); bestref_k and bestref_indeks are taken from that order line.
                s_c1 = s_invoice.Replace("BILAG1-", "BILAG3-") + @"best.bestref_k bestref_k, best.indeks bestref_indeks, " + s_pabegynt + @" bud_objid, '" +
                  s_koststatus + @"' kommer_fra, 
                  kost.prosj_ref prosj_ref, '' jobbnavn, 
                  kost.netto_belop pris from t156konteringselement kost, 
                  t155konteringsbilag bilag, t10bestillings_linje best, utstyr uts where kost.objectid = bilag.objectid and 
                  bilag.status " + s_faktstatus + @" and kost.bestref_k = best.bestref_k 
                  and kost.bestref_k_indeks = best.indeks 
                  and (best.reslager_k is null or best.resdel_k is null) 
                  and uts.objid = kost.jobt_objectid " + s_wherebudsjettUtstyr;
                string s_invoice_bestlinjer_utstyr = s_c1;
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_invoice_bestlinjer_utstyr);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BILAG4: the BILAG3 case for voucher lines posted on a work order, with the job's
                // project and name.
                s_c1 = s_invoice.Replace("BILAG1-", "BILAG4-") + @"best.bestref_k bestref_k, best.indeks bestref_indeks, " + s_pabegynt + @" bud_objid, '" +
                  s_koststatus + @"' kommer_fra, 
                  nvl(kost.prosj_ref, job.prosjekt_k) prosj_ref, job.navn jobbnavn, 
                  kost.netto_belop pris from t156konteringselement kost, 
                  t155konteringsbilag bilag, t10bestillings_linje best, t24jobb_historikk job, utstyr uts where kost.objectid = 
                  bilag.objectid and bilag.status " + s_faktstatus + @" and kost.bestref_k = best.bestref_k 
                  and kost.bestref_k_indeks = best.indeks 
                  and (best.reslager_k is null or best.resdel_k is null) 
                  and job.objectid = kost.jobt_objectid and job.objid = uts.objid " + s_wherebudsjettJobbHist;
                string s_invoice_bestlinjer_jobb_hist = s_c1;
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_invoice_bestlinjer_jobb_hist);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                // From here the order line has a store link, so the source text switches to the
                // purchase-to-store wording for BILAG5 to BILAG8.
                s_koststatus = "Innkjøp til lager";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Purchased to store";
                }

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "kost.jobt_objectid");
                // BILAG5: store order lines not yet taken out of store (uttatt_lager null counts
                // as N) and not named as a FIFO source in t45reserve_del_pa_lager. The nvl values
                // stand in for null keys in the sub-select, so the not in test never meets a null
                // pair.
                s_c1 = s_invoice.Replace("BILAG1-", "BILAG5-") + @"best.bestref_k bestref_k, best.indeks bestref_indeks, " + s_pabegynt + @" bud_objid, '" +
                  s_koststatus + @"' kommer_fra, 
                  kost.prosj_ref prosj_ref, '' jobbnavn, 
                  kost.netto_belop pris from t156konteringselement kost, t155konteringsbilag bilag, t10bestillings_linje best, 
                  utstyr uts where kost.objectid = bilag.objectid and bilag.status " + s_faktstatus +
                  @" and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks 
                  and (best.reslager_k is not null and best.resdel_k is not null) 
                  and " + cDBFunctions.nvl("best.uttatt_lager", "'N'") + @" = 'N' 
                  and (best.bestref_k, best.indeks) not in (select " +
                  cDBFunctions.nvl("fifo_bestref_k", "'NULL'") + ", " + cDBFunctions.nvl("fifo_bestref_indeks", "0") + @" from t45reserve_del_pa_lager where resdel_k = best.resdel_k 
                  and reslager_k = best.reslager_k) and uts.objid = kost.jobt_objectid " + s_wherebudsjettUtstyr;
                string s_invoice_lager_bestlinjer_utstyr = s_c1;
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_invoice_lager_bestlinjer_utstyr);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BILAG6: the BILAG5 case for voucher lines posted on a work order.
                s_c1 = s_invoice.Replace("BILAG1-", "BILAG6-") + @"best.bestref_k bestref_k, best.indeks bestref_indeks, " + s_pabegynt + @" bud_objid, '" +
                  s_koststatus + @"' kommer_fra, 
                  nvl(kost.prosj_ref, job.prosjekt_k) prosj_ref, job.navn jobbnavn, 
                  kost.netto_belop pris from t156konteringselement kost, 
                  t155konteringsbilag bilag, t10bestillings_linje best, t24jobb_historikk job, 
                  utstyr uts where kost.objectid = bilag.objectid 
                  and bilag.status " + s_faktstatus +
                  @" and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks 
                  and (best.reslager_k is not null and best.resdel_k is not null) 
                  and " + cDBFunctions.nvl("best.uttatt_lager", "'N'") + @" = 'N' 
                  and (best.bestref_k, best.indeks) not in (select " +
                  cDBFunctions.nvl("fifo_bestref_k", "'NULL'") + ", " + cDBFunctions.nvl("fifo_bestref_indeks", "0") + @" from t45reserve_del_pa_lager where resdel_k = best.resdel_k 
                  and reslager_k = best.reslager_k) and job.objectid = kost.jobt_objectid 
                  and job.objid = uts.objid " + s_wherebudsjettJobbHist;
                string s_invoice_lager_bestlinjer_jobb_hist = s_c1;
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_invoice_lager_bestlinjer_jobb_hist);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "kost.jobt_objectid");
                // BILAG7: store order lines that are the FIFO source of a t45reserve_del_pa_lager
                // row; only the share still in stock is counted. The decode gives 1 when
                // best.levant is null or 0, else lager.fifo_rest/best.levant, so netto_belop 1000
                // with levant 10 and fifo_rest 4 yields 1000 * 0.4 = 400.
                s_c1 = s_invoice.Replace("BILAG1-", "BILAG7-") + @"best.bestref_k bestref_k, best.indeks bestref_indeks, " + s_pabegynt + @" bud_objid, '" +
                  s_koststatus + @"' kommer_fra, 
                  kost.prosj_ref prosj_ref, '' jobbnavn, 
                  kost.netto_belop*" + cDBFunctions.decode("best.levant", "null", "1", "0", "1", "(lager.fifo_rest/best.levant)") + @" 
                  pris from t156konteringselement kost, t155konteringsbilag bilag, 
                  t10bestillings_linje best, t45reserve_del_pa_lager lager, utstyr uts where kost.objectid = bilag.objectid 
                  and bilag.status " + s_faktstatus +
                  @" and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks 
                  and (best.reslager_k is not null and best.resdel_k is not null) 
                  and " + cDBFunctions.nvl("best.uttatt_lager", "'N'") + @" = 'N' 
                  and lager.reslager_k = best.reslager_k and lager.resdel_k = best.resdel_k 
                  and kost.bestref_k = lager.fifo_bestref_k 
                  and kost.bestref_k_indeks = lager.fifo_bestref_indeks  and uts.objid = kost.jobt_objectid "
                  + s_wherebudsjettUtstyr;
                string s_invoice_lager_bestlinjer_fifo_utstyr = s_c1;
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_invoice_lager_bestlinjer_fifo_utstyr);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BILAG8: the BILAG7 share applied to voucher lines posted on a work order.
                s_c1 = s_invoice.Replace("BILAG1-", "BILAG8-") + @"best.bestref_k bestref_k, best.indeks bestref_indeks, " + s_pabegynt + @" bud_objid, '" +
                  s_koststatus + @"' kommer_fra, 
                  nvl(kost.prosj_ref, job.prosjekt_k) prosj_ref, job.navn jobbnavn, 
                  kost.netto_belop*" + cDBFunctions.decode("best.levant", "null", "1", "0", "1", "(lager.fifo_rest/best.levant)") + @" 
                  pris from t156konteringselement kost, 
                  t155konteringsbilag bilag, t10bestillings_linje best, t45reserve_del_pa_lager lager, t24jobb_historikk job, 
                  utstyr uts where kost.objectid = bilag.objectid 
                  and bilag.status " + s_faktstatus +
                  @" and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks 
                  and (best.reslager_k is not null and best.resdel_k is not null) 
                  and " + cDBFunctions.nvl("best.uttatt_lager", "'N'") + @" = 'N' 
                  and lager.reslager_k = best.reslager_k 
                  and lager.resdel_k = best.resdel_k and kost.bestref_k = lager.fifo_bestref_k 
                  and kost.bestref_k_indeks = lager.fifo_bestref_indeks and job.objectid = kost.jobt_objectid 
                  and job.objid = uts.objid " + s_wherebudsjettJobbHist;
                string s_invoice_lager_bestlinjer_fifo_jobb_hist = s_c1;
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_invoice_lager_bestlinjer_fifo_jobb_hist);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

            }
            catch (cDBException err)
            {
                // cDBException carries the database text in JTMessage; other exceptions show
                // Message. Either way the method returns normally with whatever rows were loaded
                // before the failure.
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Get costs from order lines
        /// </summary>
        /// <param name="s_status">Work order status</param>
        /// <param name="ds">Data set</param>
        /// <param name="s_costtable">Costtable</param>
        /// <param name="s_budsjettobjekt_in">Budget object</param>
        /// <param name="s_wherebudsjett">Where clause budget</param>
        /// <param name="s_whereobj">Where clause equipment</param>
        private void GetCostsFromOrderLines(string s_status, ref DataSet ds, string s_costtable, string s_budsjettobjekt_in, string s_wherebudsjett, string s_whereobj)
        {
            // Reads t10bestillings_linje rows with koststatus PLAN, or PALOPT when s_status is
            // Palopt; any other value, such as the Planlagt passed by GetData, gives the planned
            // case. Six queries fill s_costtable: lines without store link, store lines not yet a
            // FIFO source, and FIFO-source store lines, each once for lines on equipment and once
            // for lines on a work order.
            string s_err = "OK";
            try
            {
                string s_koststatus = "Anmodning om kjøp";
                string s_koststatus_tekst = "Planlagt";
                string s_prekode = "PLAN";
                string s_pabegynt = "0";
                
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Request for purchase";
                    s_koststatus_tekst = "Planned";
                }
                string s_koststatuswhere = "kost.koststatus = 'PLAN'";
                // Palopt switches the row filter and the koststatus code together, so these rows
                // land in paal_costs instead of plan_costs.
                if (s_status == "Palopt")
                {
                    s_koststatus = "Bestilte varer og tjenester";
                    s_koststatus_tekst = "Påløpt";
                    s_prekode = "PALOPT";
                    if (cStartData.LangSuffix == "en")
                    {
                        s_koststatus = "Ordered goods";
                        s_koststatus_tekst = "Incurred";
                    }
                    s_koststatuswhere = "kost.koststatus = 'PALOPT'";
                }
                string s_wherebudsjettUtstyr = s_wherebudsjett;
                string s_wherebudsjettJobbHist = s_wherebudsjett;
                // Order lines point at their object through kost.rel_objectid, so the equipment
                // filter is moved to that column before the job-history variant is made from it.
                s_whereobj = s_whereobj.Replace("kost.objectid", "kost.rel_objectid");
                if (s_wherebudsjett.Length > 0)
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_wherebudsjettUtstyr = " and " + s_wherebudsjettUtstyr + " and (" + s_whereobj + ")";
                        // Same nesting as in the voucher method: kost.rel_objectid in (select
                        // objectid from t24jobb_historikk where objid in (...)), closed by the
                        // added bracket.
                        s_wherebudsjettJobbHist = " and " + s_wherebudsjettJobbHist + " and (" + s_whereobj.Replace("kost.rel_objectid", "kost.rel_objectid in (select objectid from t24jobb_historikk where objid") + "))";
                    }
                    else
                    {
                        s_wherebudsjettUtstyr = " and " + s_wherebudsjettUtstyr;
                        s_wherebudsjettJobbHist = " and " + s_wherebudsjettJobbHist;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_wherebudsjettUtstyr = " and (" + s_whereobj + ")";
                        s_wherebudsjettJobbHist = " and (" + s_whereobj.Replace("kost.rel_objectid", "kost.rel_objectid in (select objectid from t24jobb_historikk where objid") + "))";
                    }
                }


                // Get data from order lines for request for service
                string s_rekv = "select '" + s_calltype + "' calltype, 'BEST1-' ||  " +
                  cDBFunctions.to_char("kost.bestref_k") + " || " + cDBFunctions.to_char("kost.indeks") + @" key, 
                  kost.rel_objectid objectid, kost.status status_k, 
                  '" + s_prekode + "' koststatus, '" + s_koststatus_tekst + @"' koststatus_t, 'BEST' resobj_type, " +
                  cDBFunctions.nvl("kost.konto", "'%'") + " konto, " +
                  cDBFunctions.nvl("kost.kostnadssted", "'%'") + " kostnadssted, " +
                  cDBFunctions.nvl("kost.person_k", "'%'") + " person_k, " +
                  cDBFunctions.nvl("kost.firma_k", "'INTERN'") + @" firma_k, 
                  kost.rel_objectid res_objectid, kost.oko_dato1 dato, kost.oko_aar oko_aar, 
                  kost.oko_periode oko_periode, kost.laget_fra restype, kost.bestref_k kode, 
                  kost.antall antall, 0 timer, kost.reslager_k lager, '' valuta_k, 
                  kost.beskrivelse merknad, ";
                // These queries have no jp alias either, so the pro-code lookups read the utstyr
                // row.
                s_rekv += s_prosql.Replace("jp.", "uts.");
                s_rekv += s_utssql;
                s_rekv += @"uts.navn uts_navn, uts.kategori uts_kategori, 
                  0 bilag_objectid, 0 bilag_seq, null rekvisisjon, kost.bestref_k bestref_k, kost.indeks bestref_indeks, ";
                // s_rekv ends after bestref_indeks; each variant appends bud_objid onward with its
                // own FROM and WHERE, and replaces the BEST1- prefix to keep keys apart.
                string s_c1 = s_rekv;
                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "kost.rel_objectid");
                // Price uses kost.pris when status is M or D and kost.antatt_pris otherwise, and
                // falls back to antatt_pris when the chosen value is null; status M with pris null
                // and antatt_pris 250 gives 250.
                s_c1 += s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                  kost.prosj_ref prosj_ref, '' jobbnavn, " +
                  cDBFunctions.nvl(cDBFunctions.decode("kost.status", "'M'", "kost.pris", "'D'", "kost.pris", "kost.antatt_pris"), "kost.antatt_pris") + @" 
                  pris from t10bestillings_linje kost, utstyr uts where uts.objid = kost.rel_objectid and " +
                  s_koststatuswhere + @" and (kost.reslager_k is null 
                  or kost.resdel_k is null) " + s_wherebudsjettUtstyr;
                // Both plain queries are built before either runs; a failure in the first skips
                // the second and all store queries.
                string s_best_utstyr = s_c1;

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BEST2: lines whose rel_objectid is a t24jobb_historikk objectid; bud_objid is
                // evaluated on the job's equipment, uts.objid, and prosj_ref falls back to the
                // job's project.
                s_c1 = s_rekv.Replace("BEST1-", "BEST2-") + s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                  nvl(kost.prosj_ref, job.prosjekt_k) prosj_ref, job.navn jobbnavn, " +
                  cDBFunctions.nvl(cDBFunctions.decode("kost.status", "'M'", "kost.pris", "'D'", "kost.pris", "kost.antatt_pris"), "kost.antatt_pris") + @" 
                  pris from t10bestillings_linje kost, t24jobb_historikk job, utstyr uts where job.objectid = kost.rel_objectid and job.objid = uts.objid and " +
                  s_koststatuswhere + @" and (kost.reslager_k is null 
                  or kost.resdel_k is null) " + s_wherebudsjettJobbHist;
                string s_best_jobb_hist = s_c1;

                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_best_utstyr);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_best_jobb_hist);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                // Store-linked lines get their own source text, split into request and ordered
                // wording by s_status just like the plain lines.
                s_koststatus = "Anmodning om kjøp til lager";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Request for purchase to store";
                }
                if (s_status == "Palopt")
                {
                    s_koststatus = "Bestilte varer til lager";
                    if (cStartData.LangSuffix == "en")
                    {
                        s_koststatus = "Ordered goods to store";
                    }
                }

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "kost.rel_objectid");
                // BEST3: store lines not taken out of store and not a FIFO source, with the same
                // nvl guards in the not in sub-select as the voucher queries.
                s_c1 = s_rekv.Replace("BEST1-", "BEST3-") + s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                  kost.prosj_ref prosj_ref, '' jobbnavn, " +
                  cDBFunctions.nvl(cDBFunctions.decode("kost.status", "'M'", "kost.pris", "'D'", "kost.pris", "kost.antatt_pris"), "kost.antatt_pris") + @" 
                  pris from t10bestillings_linje kost, utstyr uts where uts.objid = kost.rel_objectid and " +
                  s_koststatuswhere + @" and (kost.reslager_k is not null 
                  and kost.resdel_k is not null) and " + cDBFunctions.nvl("kost.uttatt_lager", "'N'") + @" = 'N' 
                  and (kost.bestref_k, kost.indeks) not in (select " +
                  cDBFunctions.nvl("fifo_bestref_k", "'NULL'") + ", " + cDBFunctions.nvl("fifo_bestref_indeks", "0") + @" from t45reserve_del_pa_lager where resdel_k = kost.resdel_k and 
                  reslager_k = kost.reslager_k) " + s_wherebudsjettUtstyr;
                string s_best_lager_utstyr = s_c1;
                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                s_c1 = s_rekv.Replace("BEST1-", "BEST4-") + s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                  nvl(kost.prosj_ref, job.prosjekt_k) prosj_ref, job.navn jobbnavn, " +
                  cDBFunctions.nvl(cDBFunctions.decode("kost.status", "'M'", "kost.pris", "'D'", "kost.pris", "kost.antatt_pris"), "kost.antatt_pris") + @" 
                  pris from t10bestillings_linje kost, t24jobb_historikk job, utstyr uts where job.objectid = kost.rel_objectid 
                  and job.objid = uts.objid and " +
                  s_koststatuswhere + @" and (kost.reslager_k is not null and kost.resdel_k is not null) 
                  and " + cDBFunctions.nvl("kost.uttatt_lager", "'N'") + @" = 'N' 
                  and (kost.bestref_k, kost.indeks) not in (select " +
                  cDBFunctions.nvl("fifo_bestref_k", "'NULL'") + ", " + cDBFunctions.nvl("fifo_bestref_indeks", "0") + @" from t45reserve_del_pa_lager where resdel_k = kost.resdel_k and 
                  reslager_k = kost.reslager_k) " + s_wherebudsjettJobbHist;
                string s_best_lager_jobb_hist = s_c1;
                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "kost.rel_objectid");
                // BEST5: FIFO-source store lines, with the price scaled by
                // lager.fifo_rest/kost.antall, or by 1 when antall is null or 0; price 800 with
                // antall 8 and fifo_rest 2 shows 200.
                s_c1 = s_rekv.Replace("BEST1-", "BEST5-") + s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                  kost.prosj_ref prosj_ref, '' jobbnavn, " +
                  cDBFunctions.nvl(cDBFunctions.decode("kost.status", "'M'", "kost.pris", "'D'", "kost.pris", "kost.antatt_pris"), "kost.antatt_pris") + @" * " +
                  cDBFunctions.decode("kost.antall", "null", "1", "0", "1", "(lager.fifo_rest/kost.antall)") + @" 
                  pris from t10bestillings_linje kost, t45reserve_del_pa_lager lager, utstyr uts where uts.objid = kost.rel_objectid and " +
                  s_koststatuswhere + @" and (kost.reslager_k is not null and kost.resdel_k is not null) 
                  and " + cDBFunctions.nvl("kost.uttatt_lager", "'N'") + @" = 'N' 
                  and lager.reslager_k = kost.reslager_k and lager.resdel_k = kost.resdel_k 
                  and kost.bestref_k = lager.fifo_bestref_k
                  and kost.indeks = lager.fifo_bestref_indeks " + s_wherebudsjettUtstyr;
                string s_best_lager_fifu_utstyr = s_c1;
                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                s_c1 = s_rekv.Replace("BEST1-", "BEST6-") + s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                  nvl(kost.prosj_ref, job.prosjekt_k) prosj_ref, job.navn jobbnavn, " +
                  cDBFunctions.nvl(cDBFunctions.decode("kost.status", "'M'", "kost.pris", "'D'", "kost.pris", "kost.antatt_pris"), "kost.antatt_pris") + @" * " +
                  cDBFunctions.decode("kost.antall", "null", "1", "0", "1", "(lager.fifo_rest/kost.antall)") + @" 
                  pris from t10bestillings_linje kost, t45reserve_del_pa_lager lager, t24jobb_historikk job, utstyr uts where job.objectid = kost.rel_objectid 
                  and job.objid = uts.objid and " +
                  s_koststatuswhere + @" and (kost.reslager_k is not null and kost.resdel_k is not null) 
                  and " + cDBFunctions.nvl("kost.uttatt_lager", "'N'") + @" = 'N' 
                  and lager.reslager_k = kost.reslager_k and lager.resdel_k = kost.resdel_k 
                  and kost.bestref_k = lager.fifo_bestref_k
                  and kost.indeks = lager.fifo_bestref_indeks " + s_wherebudsjettJobbHist;
                string s_best_lager_fifu_jobb_hist = s_c1;

                // The four store queries run in this order after the two plain ones; the first
                // non-OK result ends the method.
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_best_lager_utstyr);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_best_lager_jobb_hist);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_best_lager_fifu_utstyr);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_best_lager_fifu_jobb_hist);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Get costs from jobs
        /// </summary>
        /// <param name="s_status">Work order status</param>
        /// <param name="ds">Data set</param>
        /// <param name="s_costtable">Costtable</param>
        /// <param name="s_budsjettobjekt_in">Budget object</param>
        /// <param name="s_wherebudsjett">Where clause budget</param>
        /// <param name="s_whereobj">Where clause equipment</param>
        private void GetCostsFromJobs(string s_status, ref DataSet ds, string s_costtable, string s_budsjettobjekt_in, string s_wherebudsjett, string s_whereobj)
        {
            
            // Loads work-order costs. For s_status P it first reads planned job-plan rows,
            // t100jobbplan with status B or F and resources from t186ant_js_ressurser. For every
            // status it then reads t24jobb_historikk resources from t135ressurser: estimated
            // amounts from jobs whose systemstatus is not L when planning, actual amounts from
            // jobs in systemstatus L when s_status is U. Rows of restype P, R and D are separate
            // queries gated by b_showpers, b_showres and b_showdiv.
            string s_err = "OK";

            try
            {
                string s_koststatus = "Arbeidsordrespesfikasjon";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Work order specification";
                }

                // Get data from work orders for service requests

                string s_koststatus_tekst = "Planlagt";
                string s_prekode = "PLAN";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus_tekst = "Planned";
                }
                // s_where is rebuilt for each of the two parts, since the date columns differ
                // between job plans and job history.
                string s_where = "";

                // Job-plan rows carry their equipment in jp.objid, so the budget-object expression
                // is evaluated there.
                string s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");

                /*Bestillingslinjer uten lagerkobling planlagte*/
                if (s_status == "P")
                {
                    s_where = s_wherebudsjett;

                    if (s_where.Length > 0)
                    {
                        /*Navn på felter utstyr, jobb_historikk og budsjett matcher her så det er ikke nødvendig med replace av felter
                         * bortsett fra kost.oko_aar og kost.oko_periode, de indikerer til budsjett, jobb_historikk og utstyr
                         * så vi erstatter disse med sql slik at resultatet blir fullverdig.*/
                        s_where = s_where.Replace("kost.prosj_ref", "jp.prosjekt_k");
                        // Year, period and date filters are rewritten to expressions over
                        // jp.forfdato, the same ones the select list uses for oko_aar and
                        // oko_periode, so the filter and the row values agree.
                        s_where = s_where.Replace("kost.oko_aar", cDBFunctions.to_char("jp.forfdato", "'YYYY'"));
                        s_where = s_where.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(jp.forfdato)");
                        s_where = s_where.Replace("kost.dato", "jp.forfdato");
                        s_where = " and " + s_where;
                        if (s_whereobj.Length > 0)
                        {
                            s_where = s_where + " and " + s_whereobj;
                        }
                    }
                    else
                    {
                        if (s_whereobj.Length > 0)
                        {
                            s_where = " and " + s_whereobj;
                        }
                    }

                    // The equipment filter is written on kost.objectid, while job-plan rows hold
                    // the equipment in jp.objid.
                    s_where = s_where.Replace("kost.objectid", "jp.objid");

                    // The kode and lager filters refer to kost, which here is the resource table
                    // with kode and lager columns.
                    if (s_whererestype.Length > 0)
                    {
                        s_where = s_where + " and " + s_whererestype;
                    }
                    string s_js = "";

                    // The key joins the job-plan objectid, resnr and due date as DD.MM.YYYY text
                    // under JOBB1-, so each plan resource on each due date gets its own row in the
                    // keyed cost table.
                    s_js = "select '" + s_calltype + "' calltype, 'JOBB1-' ||  " + 
                        cDBFunctions.to_char("jp.objectid") + " || " + 
                        cDBFunctions.to_char("kost.resnr") + " || " + 
                        cDBFunctions.to_char("jp.forfdato", "'DD.MM.YYYY'") + @" key, 
                        jp.objid objectid, jp.status_k status_k, 
                        '" + s_prekode + "' koststatus, '" + s_koststatus_tekst + @"' koststatus_t, 'JS' resobj_type, " +
                        cDBFunctions.nvl("kost.konto", "'%'") + " konto, " + 
                        cDBFunctions.nvl("kost.kostnadssted", "'%'") + " kostnadssted, " + 
                        cDBFunctions.nvl("kost.person_k", "'%'") + " person_k, " +
                        cDBFunctions.nvl("kost.firma_k", "'INTERN'") + @" firma_k, 
                        jp.js_objectid res_objectid, jp.forfdato dato, " +
                        cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'YYYY'")) + @" oko_aar, jobt_dbpk.finnokoperiode(jp.forfdato) oko_periode, 
                        kost.restype restype, kost.kode kode, kost.antall antall, kost.timer timer, 
                        kost.lager lager, kost.valuta_k valuta_k, kost.merknad merknad, "; //1
                    s_js += s_prosql;
                    s_js += s_utssql;
                    s_js += "uts.navn uts_navn, uts.kategori uts_kategori, 0 bilag_objectid, 0 bilag_seq, null rekvisisjon, " +
                        "'' bestref_k, 0 bestref_indeks, "; //2
                    
                    s_js += s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                        jp.prosjekt_k prosj_ref, jp.overskrift jobbnavn, "; //3
                    // s_js_utstyr keeps the shared select list up to jobbnavn so each restype
                    // query can append its price and FROM part; the prefix is swapped to JOBB2- or
                    // JOBB3- to keep keys distinct.
                    string s_js_utstyr = s_js;

                    if (b_showpers)
                    {
                        // Personnel price is category rate times hours, each null read as 0; 7.5
                        // hours at rate 600 gives 4500.
                        s_js += cDBFunctions.nvl("perskat.pris", "0") + " * " + cDBFunctions.nvl("kost.timer", "0") +
                            " pris from t100jobbplan jp, t186ant_js_ressurser kost, " +
                            "t41personell_kategori perskat, utstyr uts " +
                            "where jp.js_objectid = kost.objectid and kost.restype = 'P' and kost.kode = perskat.perskat_k " +
                            "and jp.status_k in ('B','F') and uts.objid = jp.objid " + s_where;
                        s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js);

                        if (s_err != "OK")
                        {
                            throw new cDBException(s_err);
                        }
                    }

                    if (b_showres)
                    {
                        s_js = s_js_utstyr.Replace("JOBB1-","JOBB2-");
                        // Stock price prefers the store FIFO price and falls back to the article
                        // price; the (+) outer joins keep rows with no store entry, and a null
                        // quantity counts as 0.
                        s_js += cDBFunctions.nvl("lag.fifo_pris", "art.pris") + " * " + cDBFunctions.nvl("kost.antall", "0") +
                            " pris from t100jobbplan jp, t186ant_js_ressurser kost, t45reserve_del_pa_lager lag, t45reserve_del art, " +
                            "utstyr uts where jp.js_objectid = kost.objectid and kost.restype = 'R' and kost.kode = lag.resdel_k(+) and kost.lager = lag.reslager_k(+) and " +
                            "kost.kode = art.resdel_k and jp.status_k in ('B','F') and uts.objid = jp.objid " + s_where;
                        s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js);

                        if (s_err != "OK")
                        {
                            throw new cDBException(s_err);
                        }
                    }

                    if (b_showdiv)
                    {
                        s_js = s_js_utstyr.Replace("JOBB1-", "JOBB3-");
                        // Restype D rows carry their own amount in kost.pris.
                        s_js += "kost.pris pris from t100jobbplan jp, t186ant_js_ressurser kost, utstyr uts " +
                            "where jp.js_objectid = kost.objectid and kost.restype = 'D' and jp.status_k in ('B','F') and uts.objid = jp.objid " + s_where;
                        s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js);

                        if (s_err != "OK")
                        {
                            throw new cDBException(s_err);
                        }
                    }
                }

                // Second part, t24jobb_historikk jobs. For planning s_subsql is <> and
                // s_avstemming is _est, so jobs not in systemstatus L are read with antall_est and
                // timer_est; for U they become = and empty, reading jobs in L with the actual
                // antall and timer.
                string s_subsql = " <> ";
                s_koststatus = "Arbeidsordrer";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Work orders";
                }
                string s_avstemming = "_est";
                if (s_status == "U")
                {
                    s_avstemming = "";
                    s_subsql = "=";
                    s_koststatus = "Historikk";
                    if (cStartData.LangSuffix == "en")
                    {
                        s_koststatus = "History";
                    }
                    s_koststatus_tekst = "Utført";
                    s_prekode = "UTFORT";
                    if (cStartData.LangSuffix == "en")
                    {
                        s_koststatus_tekst = "Executed";
                    }
                } 
                s_where = s_wherebudsjett;
                if (s_where.Length > 0)
                {
                    s_where = s_where.Replace("kost.prosj_ref", "jp.prosjekt_k");
                    // The cost date falls back to the job's plan_dato, and the year, period and
                    // date filters use the same fallback as the select list.
                    s_where = s_where.Replace("kost.oko_aar", cDBFunctions.to_char(cDBFunctions.nvl("kost.dato","jp.plan_dato"), "'YYYY'"));
                    s_where = s_where.Replace("kost.dato", cDBFunctions.nvl("kost.dato", "jp.plan_dato"));
                    s_where = s_where.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(" + cDBFunctions.nvl("kost.dato", "jp.plan_dato") + ")");
                    s_where = " and " + s_where;
                    if (s_whereobj.Length > 0)
                    {
                        s_where = s_where + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_where = " and " + s_whereobj;
                    }
                }

                s_where = s_where.Replace("kost.objectid", "jp.objid");

                if (s_whererestype.Length > 0)
                {
                    s_where = s_where + " and " + s_whererestype;
                }

                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");

                // JOBB4- keys join the job objectid and the resource ressnr.
                string s_js1 = "select '" + s_calltype + "' calltype, 'JOBB4-' ||  " + 
                    cDBFunctions.to_char("jp.objectid") + " || " +
                    cDBFunctions.to_char("kost.ressnr") + @" key, 
                    jp.objid objectid, jp.status_k status_k, 
                    '" + s_prekode + "' koststatus, '" + s_koststatus_tekst + @"' koststatus_t, 'J' resobj_type, " +
                    cDBFunctions.nvl("kost.konto", "'%'") + " konto, " +
                    cDBFunctions.nvl("kost.kostnadssted", "'%'") + " kostnadssted, " +
                    cDBFunctions.nvl("kost.person_k", "'%'") + " person_k, " +
                    cDBFunctions.nvl("kost.firma_k", "'INTERN'") + @" firma_k, 
                    jp.objectid res_objectid, " +
                    cDBFunctions.nvl("kost.dato", "jp.plan_dato") + " dato, " +
                    cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("kost.dato","jp.plan_dato"), "'YYYY'")) + " oko_aar, " +
                    "jobt_dbpk.finnokoperiode(" + cDBFunctions.nvl("kost.dato", "jp.plan_dato") + @") oko_periode, 
                    kost.restype restype, kost.kode kode, kost.antall" + s_avstemming + @" antall, 
                    kost.timer" + s_avstemming + @" timer, kost.lager lager, kost.valuta_k valuta_k, 
                    kost.merknad merknad, "; //1
                // Here jp is t24jobb_historikk, so s_prosql reads the pro codes from the job
                // itself.
                s_js1 += s_prosql;
                s_js1 += s_utssql;
                s_js1 += "uts.navn uts_navn, uts.kategori uts_kategori, " +
                    "0 bilag_objectid, 0 bilag_seq, null rekvisisjon, '' bestref_k, 0 bestref_indeks, "; //2

                s_js1 += s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                    jp.prosjekt_k prosj_ref, jp.navn jobbnavn, "; //3
                string s_js1_utstyr = s_js1;

                if (b_showpers)
                {
                    // Hours come from timer_est when planning and timer when executed; 4 estimated
                    // hours at rate 500 give 2000 planned.
                    s_js1 += cDBFunctions.nvl("perskat.pris", "0") + " * " +
                        cDBFunctions.nvl("kost.timer" + s_avstemming, "0") + 
                        " pris from t24jobb_historikk jp, t135ressurser kost, t41personell_kategori perskat, " +
                        "utstyr uts where jp.objectid = kost.objectid and kost.restype = 'P' and " +
                        "kost.kode = perskat.perskat_k and jp.systemstatus " + s_subsql + " 'L' and uts.objid = jp.objid " + s_where;
                    // For executed jobs every plan_dato in the finished query, filter included,
                    // becomes pabegynt_dato, so the date fallback is the start date instead.
                    if (s_status == "U")
                    {
                        s_js1 = s_js1.Replace("jp.plan_dato", "jp.pabegynt_dato");
                    }
                    s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js1);

                    if (s_err != "OK")
                    {
                        throw new cDBException(s_err);
                    }
                }

                if (b_showres)
                {
                    s_js1 = s_js1_utstyr.Replace("JOBB4-", "JOBB5-");
                    // Stock rows use kost.pris when it is set and non-zero, else the FIFO price or
                    // the article price, times the quantity column chosen by s_avstemming.
                    s_js1 += @"case when " + cDBFunctions.nvl("kost.pris", "0") + @" = 0 then " + cDBFunctions.nvl("lag.fifo_pris", "art.pris") + @" else kost.pris end * " + cDBFunctions.nvl("kost.antall" + s_avstemming, "0") + @"
                        pris from t24jobb_historikk jp, t135ressurser kost, t45reserve_del_pa_lager lag, t45reserve_del art, " +
                        "utstyr uts where jp.objectid = kost.objectid and kost.restype = 'R' and kost.kode = lag.resdel_k(+) and kost.lager = lag.reslager_k(+) and kost.kode = art.resdel_k and jp.systemstatus " + s_subsql +
                        " 'L' and uts.objid = jp.objid " + s_where;
                    if (s_status == "U")
                    {
                        s_js1 = s_js1.Replace("jp.plan_dato", "jp.pabegynt_dato");
                    }
                    s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js1);

                    if (s_err != "OK")
                    {
                        throw new cDBException(s_err);
                    }
                }

                // Get data from t135 for entreprise
                if (b_showdiv)
                {
                    s_js1 = s_js1_utstyr.Replace("JOBB4-", "JOBB6-");
                    // JOBB6- rows of restype D take kost.pris as the amount.
                    s_js1 += "kost.pris pris from t24jobb_historikk jp, t135ressurser kost, utstyr uts where jp.objectid = kost.objectid " +
                        "and kost.restype = 'D' and jp.systemstatus " + s_subsql +
                        " 'L' and uts.objid = jp.objid " + s_where;
                    if (s_status == "U")
                    {
                        s_js1 = s_js1.Replace("jp.plan_dato", "jp.pabegynt_dato");
                    }
                    s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js1);

                    if (s_err != "OK")
                    {
                        throw new cDBException(s_err);
                    }
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Get costs from materials use
        /// </summary>
        /// <param name="s_status">Work order status</param>
        /// <param name="ds">Data set</param>
        /// <param name="s_costtable">Costtable</param>
        /// <param name="s_budsjettobjekt_in">Budget object</param>
        /// <param name="s_wherebudsjett">Where clause budget</param>
        /// <param name="s_whereobj">Where clause equipment</param>
        private void GetCostsFromUttak(string s_status, ref DataSet ds, string s_costtable, string s_budsjettobjekt_in, string s_wherebudsjett, string s_whereobj)
        {
            // Loads stock withdrawals: t135ressurser rows with objectid 0 and restype R, only when
            // b_showres is set. Equipment, job and project columns are null or 0 in these rows and
            // bud_objid is 0.
            string s_err = "OK";

            try
            {
                string s_koststatus = "Uttak med rekvisisjon";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Uttak med rekvisisjon";
                }

                string s_koststatus_tekst = "Planlagt";
                string s_prekode = "PLAN";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus_tekst = "Planned";
                }
                string s_where = "", s_pabegynt = "0";
                string s_subsql = " <> ";
                s_koststatus = "Arbeidsordrer";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Work orders";
                }
                // Same planned and executed switch as the job-history part of GetCostsFromJobs:
                // _est quantities and PLAN when planning, actual quantities and UTFORT for U.
                string s_avstemming = "_est";
                if (s_status == "U")
                {
                    s_avstemming = "";
                    s_subsql = "=";
                    s_koststatus = "Historikk";
                    if (cStartData.LangSuffix == "en")
                    {
                        s_koststatus = "History";
                    }
                    s_koststatus_tekst = "Utført";
                    s_prekode = "UTFORT";
                    if (cStartData.LangSuffix == "en")
                    {
                        s_koststatus_tekst = "Executed";
                    }
                }
                s_where = s_wherebudsjett;
                if (s_where.Length > 0)
                {
                    // These rows have no project, so a project filter is replaced by a constant
                    // text literal; the filter then keeps the rows out unless its pattern happens
                    // to match that text.
                    s_where = s_where.Replace("kost.prosj_ref", "'jp.prosjekt_k eksisterer ikke'");
                    // Year and period filters are rewritten to expressions on kost.dato, matching
                    // the oko_aar and oko_periode columns of the select list.
                    s_where = s_where.Replace("kost.oko_aar", cDBFunctions.to_char("kost.dato", "'YYYY'"));
                    s_where = s_where.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(kost.dato)");
                    s_where = " and " + s_where;
                    if (s_whereobj.Length > 0)
                    {
                        s_where = s_where + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_where = " and " + s_whereobj;
                    }
                }

                if (s_whererestype.Length > 0)
                {
                    s_where = s_where + " and " + s_whererestype;
                }

                string s_js1 = "";

                // Get data from t135 for material use
                if (b_showres)
                {
                    // The key uses only ressnr under the UTTAK- prefix.
                    s_js1 = "select '" + s_calltype + "' calltype, 'UTTAK-' ||  " + cDBFunctions.to_char("kost.ressnr") + @" key, 
                        0 objectid, 'U' status_k, 
                        '" + s_prekode + "' koststatus, '" + s_koststatus_tekst + @"' koststatus_t, 
                        'U' resobj_type, " +
                        cDBFunctions.nvl("kost.konto", "'%'") + " konto, " +
                        cDBFunctions.nvl("kost.kostnadssted", "'%'") + " kostnadssted, " +
                        cDBFunctions.nvl("kost.person_k", "'%'") + " person_k, " +
                        cDBFunctions.nvl("kost.firma_k", "'INTERN'") + @" firma_k, 
                        0 res_objectid, 
                        kost.dato dato, " +
                        cDBFunctions.to_number(cDBFunctions.to_char("kost.dato", "'YYYY'")) + " oko_aar, jobt_dbpk.finnokoperiode(kost.dato) oko_periode, " +
                        "kost.restype restype, kost.kode kode, kost.antall" + s_avstemming + @" antall, 
                        0 timer, kost.lager lager, kost.valuta_k valuta_k, kost.merknad merknad, "; //1
                    // s_prosqlnull and the null k1..k10 give the same column aliases as the other
                    // queries without joining utstyr.
                    s_js1 += s_prosqlnull;
                    s_js1 += "null k1, null k2, null k3, null k4, null k5, null k6, null k7, null k8, null k9, null k10, " +
                        "null uts_navn, null uts_kategori, 0 bilag_objectid, 0 bilag_seq, kost.rekvisisjon rekvisisjon, " +
                        "'' bestref_k, 0 bestref_indeks, "; //2
                    // bud_objid is always 0 for withdrawals.
                    s_pabegynt = "0";

                    // Price is kost.pris when set and non-zero, else the FIFO price or the article
                    // price, times the quantity, with a null quantity read as 0.
                    s_js1 += s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                        null prosj_ref, null jobbnavn, case when " + cDBFunctions.nvl("kost.pris", "0") + @" = 0 then " + cDBFunctions.nvl("lag.fifo_pris", "art.pris") + @" else kost.pris end * " + cDBFunctions.nvl("kost.antall" + s_avstemming, "0") + @"
                        pris from t135ressurser kost, 
                        t45reserve_del_pa_lager lag, t45reserve_del art where kost.objectid = 0 and kost.restype = 'R' and kost.kode = lag.resdel_k(+) and kost.lager = lag.reslager_k(+) and kost.kode = art.resdel_k " +
                          s_where;
                    s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js1);

                    if (s_err != "OK")
                    {
                        throw new cDBException(s_err);
                    }
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Get maintenance actions
        /// </summary>
        /// <param name="s_status">Work order status</param>
        /// <param name="ds">Data set</param>
        /// <param name="s_costtable">Costtable</param>
        /// <param name="s_budsjettobjekt_in">Budget object</param>
        /// <param name="s_wherebudsjett">Where clause budget</param>
        /// <param name="s_whereobj">Where clause equipment</param>
        private void GetCostsFromMaintenanceActions(string s_status, ref DataSet ds, string s_costtable, string s_budsjettobjekt_in, string s_wherebudsjett, string s_whereobj)
        {
            // Loads maintenance actions from t274tiltak with status R and their total from
            // tiltakskost, one PLAN row per action keyed VEDLT- plus its objectid. Account, cost
            // place and person are % and company is INTERN, the same defaults the other queries
            // give when those columns are null.
            string s_err = "OK";

            try
            {
                string s_koststatus = "Vedlikeholdstiltak";
                string s_koststatus_tekst = "Planlagt";
                string s_prekode = "PLAN";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus_tekst = "Planned";
                }
                string s_where = "", s_pabegynt = "0";
                // Actions carry their equipment in jp.objid, so bud_objid is evaluated there.
                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");

                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Maintenance actions";
                }
                s_where = s_wherebudsjett;
                if (s_where.Length > 0)
                {
                    s_where = s_where.Replace("kost.prosj_ref", "jp.prosjekt_k");
                    // Year, period and date filters are rewritten to expressions on the action's
                    // plan_dato.
                    s_where = s_where.Replace("kost.oko_aar", cDBFunctions.to_char("jp.plan_dato", "'YYYY'"));
                    s_where = s_where.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(jp.plan_dato)");
                    s_where = s_where.Replace("kost.dato", "jp.plan_dato");
                    s_where = " and " + s_where;
                    if (s_whereobj.Length > 0)
                    {
                        s_where = s_where + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_where = " and " + s_whereobj;
                    }
                }

                // The equipment filter moves from kost.objectid to jp.objid, the action's
                // equipment.
                s_where = s_where.Replace("kost.objectid", "jp.objid");

                if (s_whererestype.Length > 0)
                {
                    s_where = s_where + " and " + s_whererestype;
                }

                string s_js1 = "";

                // Get data from t274
                s_js1 = "select '" + s_calltype + "' calltype, 'VEDLT-' ||  " + cDBFunctions.to_char("jp.objectid") + @" key, 
                    jp.objid objectid, jp.status status_k, 
                    '" + s_prekode + "' koststatus, '" + s_koststatus_tekst + @"' koststatus_t, 
                    'TILTAK' resobj_type, '%' konto, '%' kostnadssted, '%' person_k, 
                    'INTERN' firma_k, 
                    jp.objectid res_objectid, 
                    jp.plan_dato dato, 
                    jp.oko_aar oko_aar, 
                    jp.oko_periode oko_periode, 
                    'ENTREPRISE' restype, jp.objectid kode, 
                    0 antall, 0 timer, '' lager, '' valuta_k, 
                    null merknad, "; //1
                // Here jp is t274tiltak, so s_prosql reads the pro codes from the action, and
                // kost.total_kost is the amount.
                s_js1 += s_prosql + s_utssql + @"uts.navn uts_navn, uts.kategori uts_kategori, 
                    0 bilag_objectid, 0 bilag_seq, null rekvisisjon, '' bestref_k, 0 bestref_indeks, " +
                    s_pabegynt + @" bud_objid, '" + s_koststatus + @"' kommer_fra, 
                    jp.prosjekt_k prosj_ref, jp.navn jobbnavn, 
                    kost.total_kost pris from t274tiltak jp, utstyr uts, tiltakskost kost
                    where jp.objectid = kost.objectid and jp.status = 'R' and uts.objid = jp.objid " + s_where;
                s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js1);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Get executed costs from jobs påløpt      
        /// </summary>
        /// <param name="ds">Data set</param>
        /// <param name="s_costtable">Costtable</param>
        /// <param name="s_budsjettobjekt_in">Budget object</param>
        /// <param name="s_wherebudsjett">Where clause budget</param>
        /// <param name="s_whereobj">Where clause equipment</param>
        private void GetExecutedCostsFromJobsIncurred(ref DataSet ds, string s_costtable, string s_budsjettobjekt_in, string s_wherebudsjett, string s_whereobj)
        {
            // Loads stock resources on finished jobs (systemstatus L) whose order line was made by
            // BESTORDER and has not reached koststatus FAKT, coded PALOPT. Runs only with
            // b_showres, and splits the order line's price by the job's share of the net delivered
            // quantity.
            string s_err = "OK";

            try
            {
                string s_koststatus = "Utførte arbeidsordrer";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Executed work orders";
                }
                
                string s_koststatus_tekst = "Påløpt";
                string s_prekode = "PALOPT";
                string s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus_tekst = "Incurred";
                }
                string s_where = s_wherebudsjett;
                if (s_where.Length > 0)
                {
                    s_where = s_where.Replace("kost.prosj_ref", "jp.prosjekt_k");
                    // Year and period filters fall back to the job's pabegynt_dato when the
                    // resource has no date, matching the oko_aar and oko_periode of the select
                    // list.
                    s_where = s_where.Replace("kost.oko_aar", cDBFunctions.to_char(cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato"), "'YYYY'"));
                    s_where = s_where.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(" + cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato") + ")");
                    s_where = " and " + s_where;
                    if (s_whereobj.Length > 0)
                    {
                        s_where = s_where + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_where = " and " + s_whereobj;
                    }
                }

                s_where = s_where.Replace("kost.objectid", "jp.objid");

                if (s_whererestype.Length > 0)
                {
                    s_where = s_where + " and " + s_whererestype;
                }

                string s_js1 = "";

                // Get data from t24/t135/t10 for jobs - incurred
                if (b_showres)
                {
                    // JOBB7- keys join the job objectid and ressnr.
                    s_js1 = "select '" + s_calltype + "' calltype, 'JOBB7-' ||  " + cDBFunctions.to_char("jp.objectid") + " || " +
                        cDBFunctions.to_char("kost.ressnr") + @" key, 
                        jp.objid objectid, jp.status_k status_k, 
                        '" + s_prekode + "' koststatus, '" + s_koststatus_tekst + @"' koststatus_t, 'J' resobj_type, " +
                        cDBFunctions.nvl("kost.konto", "'%'") + " konto, " +
                        cDBFunctions.nvl("kost.kostnadssted", "'%'") + " kostnadssted, " +
                        cDBFunctions.nvl("kost.person_k", "'%'") + " person_k, " +
                        cDBFunctions.nvl("kost.firma_k", "'INTERN'") + @" firma_k, 
                        jp.objectid res_objectid, " +
                        cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato") + " dato, " +
                        cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato"), "'YYYY'")) + " oko_aar, " +
                        @"jobt_dbpk.finnokoperiode(nvl(kost.dato, jp.pabegynt_dato)) oko_periode, 
                        kost.restype restype, kost.kode kode, kost.antall antall, 
                        0 timer, kost.lager lager, kost.valuta_k valuta_k, kost.merknad merknad, "; //1
                    s_js1 += s_prosql;
                    s_js1 += s_utssql;
                    // Price is kost.antall/(levant - returant) * best.pris, or 0 when delivered
                    // minus returned is 0, which avoids a division by zero; 3 used of 10 delivered
                    // and 4 returned at pris 600 gives 3/6 * 600 = 300.
                    s_js1 += "uts.navn uts_navn, uts.kategori uts_kategori, " +
                        "0 bilag_objectid, 0 bilag_seq, null rekvisisjon, " +
                        "best.bestref_k bestref_k, best.indeks bestref_indeks, " + s_pabegynt + " bud_objid, '" + s_koststatus + @"' kommer_fra, 
                        jp.prosjekt_k prosj_ref, jp.navn jobbnavn, " +
                        cDBFunctions.decode(cDBFunctions.nvl("best.levant","0") + " - " + cDBFunctions.nvl("best.returant","0"), "0", "0", cDBFunctions.nvl("kost.antall", "0") + "/(" + cDBFunctions.nvl("best.levant","0") + " - " + cDBFunctions.nvl("best.returant","0") + ")*best.pris" ) + 
                        @" pris from t24jobb_historikk jp, t135ressurser kost, t10bestillings_linje best, utstyr uts where jp.objectid = kost.objectid and 
                        kost.restype = 'R' and kost.rel_bestref_k = best.bestref_k and kost.rel_bestindeks = best.indeks 
                        and best.laget_fra = 'BESTORDER' and best.koststatus <> 'FAKT' 
                        and jp.systemstatus = 'L' and uts.objid = jp.objid " + s_where;
                    s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js1);

                    if (s_err != "OK")
                    {
                        throw new cDBException(s_err);
                    }
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Get executed costs from jobs - invoiced
        /// </summary>
        /// <param name="ds">Data set</param>
        /// <param name="s_costtable">Costtable</param>
        /// <param name="s_budsjettobjekt_in">Budget object</param>
        /// <param name="s_wherebudsjett">Where clause budget</param>
        /// <param name="s_whereobj">Where clause equipment</param>
        private void GetExecutedCostsFromJobsInvoiced(ref DataSet ds, string s_costtable, string s_budsjettobjekt_in, string s_wherebudsjett, string s_whereobj)
        {
            // Counterpart for order lines with koststatus FAKT: the amount comes from the voucher
            // lines in t156konteringselement that reference the order line, coded FAKT, with the
            // voucher id, sequence and text carried into bilag_objectid, bilag_seq and merknad.
            // The same share formula as the incurred method scales each voucher line's
            // netto_belop.
            string s_err = "OK"; 

            try
            {
                string s_koststatus = "Utførte arbeidsordrer";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Executed work orders";
                }
                
                string s_koststatus_tekst = "Fakturert";
                string s_prekode = "FAKT";
                if (cStartData.LangSuffix == "en")
                {
                    s_koststatus_tekst = "Invoiced";
                }
                string s_where = s_wherebudsjett, s_pabegynt = "0";
                // Finished jobs carry their equipment in jp.objid, so bud_objid is evaluated
                // there.
                s_pabegynt = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");
                if (s_where.Length > 0)
                {
                    s_where = s_where.Replace("kost.prosj_ref", "jp.prosjekt_k");
                    s_where = s_where.Replace("kost.oko_aar", cDBFunctions.to_char(cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato"), "'YYYY'"));
                    s_where = s_where.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(" + cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato") + ")");
                    s_where = " and " + s_where;
                    if (s_whereobj.Length > 0)
                    {
                        s_where = s_where + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_where = " and " + s_whereobj;
                    }
                }

                s_where = s_where.Replace("kost.objectid", "jp.objid");

                if (s_whererestype.Length > 0)
                {
                    s_where = s_where + " and " + s_whererestype;
                }

                string s_js1 = "";
                if (b_showres)
                {
                    // Get data from t24/t135/t10 for jobs - invoiced
                    s_js1 = "select '" + s_calltype + "' calltype, 'JOBB8-' ||  " + cDBFunctions.to_char("jp.objectid") + " || " +
                        cDBFunctions.to_char("kost.ressnr") + @" key, 
                        jp.objid objectid, jp.status_k status_k, 
                        '" + s_prekode + "' koststatus, '" + s_koststatus_tekst + @"' koststatus_t, 'J' resobj_type, " +
                        cDBFunctions.nvl("kost.konto", "'%'") + " konto, " +
                        cDBFunctions.nvl("kost.kostnadssted", "'%'") + " kostnadssted, " +
                        cDBFunctions.nvl("kost.person_k", "'%'") + " person_k, " +
                        cDBFunctions.nvl("kost.firma_k", "'INTERN'") + @" firma_k, 
                        jp.objectid res_objectid, " +
                        cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato") + " dato, " +
                        cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato"), "'YYYY'")) + @" oko_aar, 
                        jobt_dbpk.finnokoperiode(" + cDBFunctions.nvl("kost.dato", "jp.pabegynt_dato") + ") oko_periode, " +
                        @"kost.restype restype, kost.kode kode, kost.antall antall, 
                        0 timer, kost.lager lager, kost.valuta_k valuta_k, kont.tekst merknad, "; //1
                    s_js1 += s_prosql;
                    s_js1 += s_utssql;
                    // There is one row per matching voucher line; the share is antall/(levant -
                    // returant) of netto_belop, or 0 when the net delivered quantity is 0.
                    s_js1 += "uts.navn uts_navn, uts.kategori uts_kategori, " +
                        "kont.objectid bilag_objectid, kont.seq_nr bilag_seq, " +
                        "null rekvisisjon, best.bestref_k bestref_k, best.indeks bestref_indeks, " + s_pabegynt + " bud_objid, '" +
                        s_koststatus + @"' kommer_fra, 
                        jp.prosjekt_k prosj_ref, jp.navn jobbnavn, " +
                        cDBFunctions.decode(cDBFunctions.nvl("best.levant", "0") + " - " + cDBFunctions.nvl("best.returant", "0"), "0", "0", cDBFunctions.nvl("kost.antall", "0") + "/(" + cDBFunctions.nvl("best.levant", "0") + " - " + cDBFunctions.nvl("best.returant", "0") + ")*kont.netto_belop") +
                        @" pris from t24jobb_historikk jp, t135ressurser kost, t10bestillings_linje best, t156konteringselement kont, utstyr uts 
                        where jp.objectid = kost.objectid and 
                        kost.restype = 'R' and kost.rel_bestref_k = best.bestref_k and kost.rel_bestindeks = best.indeks 
                        and best.laget_fra = 'BESTORDER' and best.koststatus = 'FAKT' and best.bestref_k = kont.bestref_k and best.indeks = kont.bestref_k_indeks  
                        and jp.systemstatus = 'L' and uts.objid = jp.objid " + s_where;
                    s_err = activeconn.GetDataSet(ref ds, s_costtable, s_js1);

                    if (s_err != "OK")
                    {
                        throw new cDBException(s_err);
                    }
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Combine all costdata
        /// </summary>
        /// <param name="ds">Data set</param>
        private void GetCostData(ref DataSet ds)
        {
            // Central pass. It reads report parameters from a_where and a_sort, builds
            // s_wherebase, filters on kost columns that each query method maps to its own tables,
            // and s_wherebudsjett, the equipment set from k1..k10, area and object subtree, then
            // loads costs. With budgets it loads t85budsjett, fetches costs once per distinct
            // budget key, merges an all-costs pass, and gives unbudgeted costs zero-sum budget
            // rows before adding summary columns.
            string s_err = "OK";
            
            try
            {

                string s_wherebase = "", s_kwhere = "",
                    s_dbkonto = "", s_dbkoststed = "", s_dbpersona = "", s_dbuta = "", 
                    s_aarfrom = "", s_aarto = "", s_objectid = "", s_prosjekt = "", s_dbeiendom = "";
                object d_fradato = null, d_tildato = null;

                // cReportParams reads the values from the where and sort lists; a % value, or an
                // empty Objectid, means that parameter is not set.
                cReportParams par = new cReportParams(a_where, a_sort);
                // Avd is read after AnsvAvd, so when both are set Avd wins.
                if (par.AnsvAvd != "%")
                    s_dbuta = par.AnsvAvd;
                if (par.Avd != "%")
                    s_dbuta = par.Avd;
                if (par.FraDatoExist)
                    d_fradato = par.FraDato;
                if (par.TilDatoExist)
                    d_tildato = par.TilDato;
                if (par.Objectid != "")
                    s_objectid = par.Objectid;
                if (par.Prosjekt != "%")
                    s_prosjekt = par.Prosjekt;
                if (par.Eiendom != "%")
                    s_dbeiendom = par.Eiendom;
                if (par.Konto != "%")
                    s_dbkonto = par.Konto;
                if (par.Koststed != "%")
                    s_dbkoststed = par.Koststed;
                if (par.PersonK != "%")
                    s_dbpersona = par.PersonK;
                // s_aarfrom holds the Aar value and s_aarto the Periode value; they filter
                // kost.oko_aar and kost.oko_periode.
                if (par.Aar != "%")
                    s_aarfrom = par.Aar;
                if (par.Periode != "%")
                    s_aarto = par.Periode;

                //Get resource type budget or invoice on
                if (par.Resdel != "%")
                {
                    // GetWhereOperator receives the value by ref and returns the operator placed
                    // before it; single quotes are doubled so the value fits inside an SQL string
                    // literal. The result goes into the field s_whererestype, not into
                    // s_wherebase.
                    string s_resdelok = par.Resdel;
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_resdelok);
                    s_whererestype = cFunctions.AddAnd(s_whererestype, " kost.kode " + s_where_oper + " '" + s_resdelok.Replace("'", "''") + "'");
                }

                if (par.Lager != "%")
                {
                    string s_reslagerok = par.Lager;
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_reslagerok);
                    s_whererestype = cFunctions.AddAnd(s_whererestype, " kost.lager " + s_where_oper + " '" + s_reslagerok.Replace("'", "''") + "'");
                }

                //WHERE-sql for aktivitetskode (konto) from budget object - costtable
                s_wherebase = "";
                // Each filter is joined with cFunctions.AddAnd and written against kost columns;
                // the query methods rename those columns to fit their own tables.
                if (s_dbkonto.Length > 0)
                {
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_dbkonto);

                    s_wherebase = cFunctions.AddAnd(s_wherebase, " kost.konto " + s_where_oper + " '" + s_dbkonto.Replace("'", "''") + "'");
                }

                //Fritekstvalg for konto.
                string fritekst_konto = par.GetParam("fritekst_konto");
                if (fritekst_konto.Length > 0)
                {
                    // A value starting with a colon is an expression in which every konto becomes
                    // kost.konto, so :konto between 4000 and 4999 turns into kost.konto between
                    // 4000 and 4999; without the colon the text is a like pattern.
                    if (fritekst_konto.StartsWith(":"))
                    {
                        //fritekst is set up as custom filter "konto"
                        fritekst_konto = fritekst_konto.Substring(1);
                        s_wherebase = cFunctions.AddAnd(s_wherebase, fritekst_konto.Replace("konto", "kost.konto"));
                    }
                    else
                    {
                        s_wherebase = cFunctions.AddAnd(s_wherebase, " kost.konto like '" + fritekst_konto.Replace("'", "''") + "'");
                    }
                }

                //WHERE-sql for objekt_kode (kostnadssted) from budget object - costtable
                if (s_dbkoststed.Length > 0)
                {
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_dbkoststed);

                    s_wherebase = cFunctions.AddAnd(s_wherebase, " kost.kostnadssted " + s_where_oper + " '" + s_dbkoststed.Replace("'", "''") + "'");
                }

                //WHERE-sql for person (person_k) from budget object - costtable
                if (s_dbpersona.Length > 0)
                {
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_dbpersona); 
                    
                    // A person filter also requires firma_k INTERN, so costs of other companies
                    // drop out once a person is chosen.
                    s_wherebase = cFunctions.AddAnd(s_wherebase, " kost.firma_k = 'INTERN' and kost.person_k " + s_where_oper + " '" + s_dbpersona.Replace("'", "''") + "'");
                }

                //WHERE-sql for avdeling (avd) from person (avd) from budget object - costtable
                if (s_dbuta.Length > 0)
                {
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_dbuta);

                    // A department filter keeps internal costs whose person belongs to a matching
                    // avd in t146person.
                    s_wherebase = cFunctions.AddAnd(s_wherebase, " kost.firma_k = 'INTERN' and kost.person_k in (select person_k from t146person where firma_k = 'INTERN' and avd " + s_where_oper + " '" + s_dbuta.Replace("'", "''") + "')");
                }

                if (s_prosjekt.Length > 0)
                {
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_prosjekt);

                    s_wherebase = cFunctions.AddAnd(s_wherebase, " kost.prosj_ref " + s_where_oper + " '" + s_prosjekt.Replace("'", "''") + "'");
                }

                if (s_aarfrom.Length > 0)
                {
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_aarfrom);
                    s_wherebase = cFunctions.AddAnd(s_wherebase, " kost.oko_aar " + s_where_oper + " '" + s_aarfrom.Replace("'", "''") + "'");
                }

                if (s_aarto.Length > 0)
                {
                    string s_where_oper = cFunctions.GetWhereOperator(ref s_aarto);
                    s_wherebase = cFunctions.AddAnd(s_wherebase, " kost.oko_periode " + s_where_oper + " '" + s_aarto.Replace("'", "''") + "'");
                }

                if (d_fradato != null)
                {
                    // Rows with no date pass the date range; the date is written as dd.MM.yyyy and
                    // read back by to_date with the matching mask.
                    s_wherebase = cFunctions.AddAnd(s_wherebase, " (kost.dato is null or kost.dato >= to_date('" + ((DateTime)d_fradato).ToString("dd.MM.yyyy") + "','dd.mm.yyyy'))");
                }

                if (d_tildato != null)
                {
                    s_wherebase = cFunctions.AddAnd(s_wherebase, " (kost.dato is null or kost.dato <= to_date('" + ((DateTime)d_tildato).ToString("dd.MM.yyyy") + "','dd.mm.yyyy'))");
                }

                string s_wherebudsjett = "", s_swhere = "";
                
                //WHERE-sql for avdeling (avd) etc. costtable
                for (int i = 1; i < 11; i++)
                {
                    // Checks K for 1 to 10 and adds and kN like 'value' for each set value; with
                    // K1 set to A% and K3 to B the text becomes and k1 like 'A%' and k3 like 'B'.
                    s_kwhere = par.K(System.Convert.ToString(i));
                    if (s_kwhere.Length > 0 && s_kwhere != "%")
                    {
                        s_swhere = s_swhere + " and k" + System.Convert.ToString(i) + " like '" + s_kwhere.Replace("'", "''") + "'";
                    }
                }
                if (par.OmradeWhere.Length > 0)
                {
                    s_swhere += par.OmradeWhere;
                }

                if (s_objectid.Length > 0)
                {
                    string s_eqwhere = "";
                    // GenEqSubTreeWhereStatement fills s_eqwhere by ref for the chosen object and
                    // returns OK or error text, which is thrown and shown.
                    s_err = cFunctions.GenEqSubTreeWhereStatement(activeconn, ref s_eqwhere, s_objectid);

                    if (s_err != "OK")
                    {
                        throw new cDBException(s_err);
                    }
                    if (s_eqwhere.Length > 0)
                    {
                        s_swhere = s_swhere + " and " + s_eqwhere;
                    }
                }

                if (s_swhere.Length > 0)
                {
                    // Strips the leading and: " and k1 like ..." trims to "and k1 like ..." and
                    // Substring(3) leaves " k1 like ...". The set then becomes kost.objectid in
                    // (select objid from utstyr where ...), the form the query methods rewrite.
                    if (s_swhere.TrimStart().StartsWith("and "))
                        s_swhere = s_swhere.TrimStart().Substring(3);
                    s_wherebudsjett = "kost.objectid in (select objid from utstyr where " + s_swhere + ") ";
                }

/*------------------------------ Budget ---------------------------------------*/
//This sections check level objects for object below budget object
/*-----------------------------------------------------------------------------*/
                // Get data from master budget table
                DataSet dsbud = null;
                // The all-costs pass runs first into its own dataset, so its rows can later be
                // merged without disturbing rows loaded per budget object.
                if (b_showbudget)
                {
                    dsbud = new DataSet();
                    string utstyrobj = "";
                    // An object from GetEquipCostData fixes bud_objid to that object; otherwise
                    // bud_objid is computed per cost row by jobt_dbpk.finnomradeobject from the
                    // row's object, the code plan and the level count in cStartData. The value 0
                    // counts as unset.
                    if (s_callingobj != null && s_callingobj.Length > 0 && s_callingobj != "0")
                        utstyrobj = s_callingobj;
                    else
                        utstyrobj = "jobt_dbpk.finnomradeobject(kost.objectid,'" + cStartData.CodePlanName + "', " + cStartData.NoOfEquipLevels + ")";
                    // s_calltype is read while the queries are built, so it must be set before
                    // GetData; these rows are tagged all.
                    s_calltype = "all";
                    
                    dsbud.Tables.Add(CostTable("kostnader_all"));
                    GetData(ref dsbud, "kostnader_all", utstyrobj, s_wherebase, s_wherebudsjett);
                }
                else
                {
                    // Without budgets a single pass loads costs with bud_objid 0 and calltype at
                    // its current value, the text null unless an earlier call changed it.
                    GetData(ref ds, "kostnader", "0", s_wherebase, s_wherebudsjett);
                }

                if (b_showbudget)
                {
                    // From here rows are tagged budget, which is what tells them apart from
                    // all-pass rows after the merge.
                    s_calltype = "budget";
                    // Get data from master budget table
                    
                    GetBudget(ref ds, s_wherebase, s_objectid);

                    string s_prekode = "", s_prevkode = "";

                    // Budget rows come back ordered by year, period, objid, rev, konto,
                    // kostnadssted, firma_k and person_k; s_prekode joins those values without
                    // rev, and a row equal to the previous one is skipped so each key fetches
                    // costs once. Rows that differ only in prosj_ref or valuta share a key.
                    foreach (DataRow dr in ds.Tables["t85budsjett"].Rows)
                    {
                        s_prekode = dr["aar"].ToString() + dr["periode"].ToString() + dr["objid"].ToString() +
                            dr["konto"].ToString() + dr["kostnadssted"].ToString() + dr["firma_k"].ToString() +
                            dr["person_k"].ToString();
                        if (s_prekode != s_prevkode)
                        {
                            string s_budobj = dr["objid"].ToString();
                            string s_budaar = dr["aar"].ToString();
                            string s_budper = dr["periode"].ToString();
                            string s_konto = dr["konto"].ToString().Replace("'", "''");
                            string s_kostnadssted = dr["kostnadssted"].ToString().Replace("'", "''");
                            string s_person = dr["person_k"].ToString().Replace("'", "''");
                            string s_bafirma = dr["firma_k"].ToString().Replace("'", "''");
                            string s_sql = "";

                            // Builds the condition for this budget row: year when present, period
                            // unless periods are yearly (OkoPeriodType Aar), and with
                            // PARAM_KONTOOPPFOLGING the account, cost place and person with
                            // company, each skipped when empty or %. Year Y, period 3 and konto
                            // 4000 give kost.oko_aar = Y and kost.oko_periode = 3 and kost.konto =
                            // '4000'.
                            if (s_budaar.Length > 0)
                                s_sql = s_sql + "kost.oko_aar = " + s_budaar + " ";

                            if (cStartData.OkoPeriodType != "Aar" && s_budper.Length > 0)
                            {
                                if (s_sql.Length > 0)
                                {
                                    s_sql = s_sql + " and kost.oko_periode = " + s_budper + " ";
                                }
                                else
                                {
                                    s_sql = s_sql + "kost.oko_periode = " + s_budper + " ";
                                }
                            }

                            if (cStartData.CheckModule("PARAM_KONTOOPPFOLGING"))
                            {
                                if (s_konto.Length > 0 && s_konto != "%")
                                {
                                    if (s_sql.Length > 0)
                                    {
                                        s_sql = s_sql + " and kost.konto = '" + s_konto + @"' ";
                                    }
                                    else
                                    {
                                        s_sql = s_sql + "kost.konto = '" + s_konto + "' ";
                                    }
                                }

                                if (s_kostnadssted.Length > 0 && s_kostnadssted != "%")
                                {
                                    if (s_sql.Length > 0)
                                    {
                                        s_sql = s_sql + " and kost.kostnadssted = '" + s_kostnadssted + "' ";
                                    }
                                    else
                                    {
                                        s_sql = s_sql + "kost.kostnadssted = '" + s_kostnadssted + "' ";
                                    }
                                }

                                if (s_person.Length > 0 && s_person != "%")
                                {
                                    if (s_sql.Length > 0)
                                    {
                                        s_sql = s_sql + " and kost.person_k = '" + s_person + "' and kost.firma_k = '" + s_bafirma + "' ";
                                    }
                                    else
                                    {
                                        s_sql = s_sql + "kost.person_k = '" + s_person + "' and kost.firma_k = '" + s_bafirma + "' ";
                                    }
                                }
                            }

                            // Brackets keep the conditions together when the query methods prefix
                            // the text with and and add the equipment filter.
                            if (s_sql.Length > 0)
                            {
                                s_sql = "(" + s_sql + ")";
                            }

                            // Fetches costs of this budget object's subtree, leaving out parts
                            // with their own budgets; rows get calltype budget and this object as
                            // bud_objid.
                            GetCostsForOneBudgetObject(ref ds, s_budobj, s_budaar, s_budper, s_sql);
                        }                        
                        s_prevkode = s_prekode;
                    }

                    //Merge dataset with all relevant records(with _all costs from callingobjects) with dataset with only where relevant costs
                    if (dsbud != null && dsbud.Tables.Contains("kostnader_all"))
                    {
                        //Always create a new hashtable of nullrecord budgets - in case dataset is reused
                        if (nullbudgets == null)
                        {
                            nullbudgets = new Hashtable();
                        }
                        else
                        {
                            nullbudgets.Clear();
                        }

                        //Merge together dataset
                        ds.Tables["kostnader"].Merge(dsbud.Tables["kostnader_all"], true);

                        //Add budget rows for records without connected budget rows if budget is shown
                        DataTable dt = ds.Tables["kostnader"];

                        // The merge above matches rows on the key primary key of kostnader, so a
                        // cost already loaded under a budget object keeps its row, and with
                        // preserveChanges true its current values, bud_objid and calltype
                        // included, are not overwritten; costs seen only in the all pass are
                        // added. Each row is then checked for a budget parent.
                        foreach (DataRow dr in dt.Rows)
                        {
                            try
                            {
                                if (b_showbudget)
                                {
                                    // GetParentRow returns null when no t85budsjett row matches
                                    // the relation columns; with constraint checks off such rows
                                    // can exist, and AddOneBudgetRow gives them a parent.
                                    DataRow t85dr = dr.GetParentRow("BUDSJETT_KOST");
                                    if (t85dr == null)
                                    {
                                        AddOneBudgetRow(ref ds, dr);
                                    }
                                }
                            }
                            catch (Exception err2)
                            {
                                // A failure for one row is shown and the loop goes on with the
                                // next row.
                                cUserMessage.ShowMessage(err2.Message);
                            }
                        }
                    }

                    DataTable dtbud = ds.Tables["t85budsjett"];
                    // Summary columns are added after all rows exist; being expressions, they also
                    // follow later changes to the rows.
                    AddSummaryColumns(ref dtbud);
                }
            }
            catch (ConstraintException constr)
            {
                // A constraint failure shows only the count of entries in the exception's Data
                // collection.
                cUserMessage.ShowMessage(constr.Data.Count.ToString());
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            } 
        }

        /// <summary>
        /// Add one budgetrow
        /// </summary>
        /// <param name="ds">Data set</param>
        /// <param name="dr">Data row</param>
        private void AddOneBudgetRow(ref DataSet ds, DataRow dr)
        {
            // The index joins year, period, bud_objid, konto, kostnadssted, person_k, firma_k and
            // prosj_ref with underscores, so only one zero-sum row is added per combination; year
            // Y, period 3, object 1017, konto 4000, % cost place and person, INTERN and no project
            // give Y_3_1017_4000_%_%_INTERN_. nullbudgets must have been created by GetCostData
            // first.
            string s_index = dr["oko_aar"].ToString() + "_" + dr["oko_periode"].ToString() + "_" +
                            dr["bud_objid"].ToString() + "_" + dr["konto"].ToString() + "_" +
                            dr["kostnadssted"].ToString() +
                            "_" + dr["person_k"].ToString() + "_" + dr["firma_k"].ToString() + "_" + dr["prosj_ref"].ToString();
            if (!nullbudgets.ContainsKey(s_index))
            {
                nullbudgets.Add(s_index, s_index);

                // The new row takes the cost row's relation values, so the relation links the cost
                // row to it once it is added.
                DataRow dr2 = ds.Tables["t85budsjett"].NewRow();
                dr2["objid"] = dr["bud_objid"];

                //Get utstyr for budgetrow
                if (dr["bud_objid"].ToString().Length > 0)
                {
                    // Copies the code levels, name and category from utstyr so the new budget row
                    // shows the same columns as rows loaded by BudgetSQL.
                    DataTable dt4 = HelpClasses.GetDataTable("select k1, k2, k3, k3, k4, k5, k6, k7, k8, k9, k10, navn, kategori from utstyr where objid = " + dr["bud_objid"].ToString());
                    if (dt4.Rows.Count > 0)
                    {
                        dr2["k1"] = dt4.Rows[0]["k1"];
                        dr2["k2"] = dt4.Rows[0]["k2"];
                        dr2["k3"] = dt4.Rows[0]["k3"];
                        dr2["k4"] = dt4.Rows[0]["k4"];
                        dr2["k5"] = dt4.Rows[0]["k5"];
                        dr2["k6"] = dt4.Rows[0]["k6"];
                        dr2["k7"] = dt4.Rows[0]["k7"];
                        dr2["k8"] = dt4.Rows[0]["k8"];
                        dr2["k9"] = dt4.Rows[0]["k9"];
                        dr2["k10"] = dt4.Rows[0]["k10"];
                        dr2["uts_navn"] = dt4.Rows[0]["navn"];
                        dr2["uts_kategori"] = dt4.Rows[0]["kategori"];
                    }
                }

                dr2["aar"] = dr["oko_aar"];
                dr2["periode"] = dr["oko_periode"];
                // The revision comes from GetValidBudgetRevision for the year and period; bsum 0
                // makes rest_costs show the used amount as negative, so 750 used gives rest -750.
                dr2["rev"] = cFunctions.GetValidBudgetRevision(activeconn, dr["oko_aar"].ToString(), dr["oko_periode"].ToString());
                dr2["bsum"] = 0;
                dr2["konto"] = dr["konto"];
                dr2["kostnadssted"] = dr["kostnadssted"];
                dr2["person_k"] = dr["person_k"];
                dr2["prosj_ref"] = dr["prosj_ref"];
                dr2["firma_k"] = dr["firma_k"];
                dr2["indeks"] = 0;
                ds.Tables["t85budsjett"].Rows.Add(dr2);
                // AcceptChanges on both tables marks the new budget row and the cost rows
                // Unchanged.
                ds.Tables["t85budsjett"].AcceptChanges();
                ds.Tables["kostnader"].AcceptChanges();
            }
        }

        /// <summary>
        /// Get costs for one budgetobject
        /// </summary>
        /// <param name="ds">Data set</param>
        /// <param name="s_budsjettobjekt">Budget object</param>
        /// <param name="s_budaar">Budget year</param>
        /// <param name="s_budper">Budget period</param>
        /// <param name="s_where">Where tring</param>
        private void GetCostsForOneBudgetObject(ref DataSet ds, string s_budsjettobjekt, string s_budaar, string s_budper, string s_where)
        {
            // Loads the costs that belong to one budget object: the object's subtree minus the
            // subtrees of lower objects with their own matching budget rows, so those costs count
            // under the lower budget. s_where is the condition built per budget row in
            // GetCostData, written on kost columns.
            string s_err = "OK";

            try
            {
                string s_subwhere = "";

                // Subwhere
                s_err = cFunctions.GenEqSubTreeWhereStatement(activeconn, ref s_subwhere, s_budsjettobjekt, "u");

                // Any non-OK result from building the subtree condition is thrown and shown, and
                // no costs are loaded for this object.
                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                DataSet dsub = new DataSet();

                string s_subbudwhere = s_where;
                // s_where is reused on the budget table by renaming kost. to bud. and oko_aar and
                // oko_periode to aar and periode; kost.oko_aar = Y becomes bud.aar = Y.
                s_subbudwhere = s_subbudwhere.Replace("kost.", "bud.");
                s_subbudwhere = s_subbudwhere.Replace("bud.oko_aar", "bud.aar");
                s_subbudwhere = s_subbudwhere.Replace("bud.oko_periode", "bud.periode");
                // Get all equipement that has a budget which is not the budgetobject 
                s_err = activeconn.GetDataSet(ref dsub, "bud_utstyr", "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.nivaa, u.kategori, u.objid from utstyr u, t85budsjett bud where " +
                      "u.objid = bud.objid and " +
                      "u.objid <> " + s_budsjettobjekt + " and " +
                      s_subwhere + " and " + s_subbudwhere + " order by 1, 2, 3, 4, 5, 6, 7, 8, 9, 10");

                // Look for equipment under the level of the budgetobject that does not have a budget
                string s_nosubbud = "", s_prevobj = "";
                // The budgeted objects come sorted on k1..k10, so a child directly follows its
                // ancestor when both have budgets. When the level rises and the codes up to the
                // previous level equal the previous object's codes, the row lies inside a subtree
                // already left out and is skipped. Rows A at level 2 (X,Y), B at level 3 (X,Y,Z)
                // and C at level 2 (X,W) leave out A and C, not B.
                int i_prevk = 0;

                foreach (DataRow dr in dsub.Tables["bud_utstyr"].Rows)
                {
                    // nivaa is the object's level, and k1..k(nivaa) are joined into s_currentobj
                    // for the comparison.
                    int i_k = System.Convert.ToInt32(dr["nivaa"]);
                    bool b_hassubbud = false;
                    string s_currentobj = "";

                    if (i_k > i_prevk)
                    {
                        for (int i = 1; i <= i_k; i++)
                        {
                            s_currentobj = s_currentobj + dr["k" + i.ToString()].ToString();

                            // i equal to i_prevk means the codes so far cover the previous row's
                            // level, so the texts can be compared.
                            if (i == i_prevk && s_currentobj == s_prevobj)
                            {
                                b_hassubbud = true;
                            }
                        }
                    }
                    
                    // s_prevobj stays empty when the level did not rise, so the following row
                    // cannot match it.
                    i_prevk = i_k;
                    s_prevobj = s_currentobj;

                    if (!b_hassubbud)
                    {
                        string s_subsubwhere = "";
                        s_err = cFunctions.GenEqSubTreeWhereStatement(activeconn, ref s_subsubwhere, dr["objid"].ToString(), "u");

                        if (s_err != "OK")
                        {
                            throw new cDBException(s_err);
                        }
                        // Each left-out subtree adds not plus its condition, joined with and: not
                        // A and not C.
                        if (s_nosubbud.Length > 0)
                        {
                            s_nosubbud = s_nosubbud + " and not " + s_subsubwhere;
                        }
                        else
                        {
                            s_nosubbud = " not " + s_subsubwhere;
                        }
                    }
                }

                if (s_nosubbud.Length > 0)
                {
                    // Gives kost.objectid in (select objid from utstyr u where S and not A and not
                    // C), the form the query methods expect.
                    s_subwhere = "kost.objectid in (select objid from utstyr u where " + s_subwhere + " and " + s_nosubbud + ")";
                }
                else
                {
                    s_subwhere = "kost.objectid in (select objid from utstyr u where " + s_subwhere + ")";
                }
                
                // The budget object id goes in as a literal bud_objid, so every row fetched here
                // ties to this budget object.
                GetData(ref ds, "kostnader", s_budsjettobjekt, s_where, s_subwhere);
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Get the data
        /// </summary>
        /// <param name="ds">Data set</param>
        /// <param name="s_costtable">Costtable</param>
        /// <param name="s_budsjettobjekt">Budget object</param>
        /// <param name="s_where">Sql</param>
        /// <param name="s_whereobj">Objectsql</param>
        private void GetData(ref DataSet ds, string s_costtable, string s_budsjettobjekt, string s_where, string s_whereobj)
        {
            // Dispatches by the PARAM_KONTOOPPFOLGING module. With it, planned costs come from job
            // plans, unfinished jobs and order lines, incurred costs from finished jobs'
            // order-line stock and ordered lines, and invoiced costs from vouchers and invoiced
            // stock on jobs. Without it, planned costs come from job plans, unfinished jobs and
            // maintenance actions, and setting incurred or invoiced runs finished jobs and
            // withdrawals once. All results go to s_costtable with s_budsjettobjekt as the
            // bud_objid source.
            if (cStartData.CheckModule("PARAM_KONTOOPPFOLGING"))
            {
                /***************************************************************/
                /********************* Plan *************************************/
                /***************************************************************/
                if (b_showplanned)
                {
                    // Planned costs - t24 - jobs
                    GetCostsFromJobs("P", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                    // Planned costs - t10 - bestillingslinjer
                    GetCostsFromOrderLines("Planlagt", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }
                /*****************************************************************/
                /********************* Påløpt ************************************/
                /*****************************************************************/
                if (b_showincurred)
                {
                    // Executed costs - incurred - annet enn faktura - t24 - jobs
                    GetExecutedCostsFromJobsIncurred(ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                    // Incurred costs - ala bestillingslinjer som er faktura - t10 - bestillingslinjer
                    GetCostsFromOrderLines("Palopt", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }
                /*****************************************************************/
                /********************* Faktura ***********************************/
                /*****************************************************************/
                if (b_showinvoiced)
                {
                    // Invoice costs
                    GetCostsFromInvoiceLines(ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);                    
                    // Executed costs - invoiced - t24 - jobs
                    GetExecutedCostsFromJobsInvoiced(ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }
            }
            else
            {
                /*****************************************************************/
                /********************* Plan *************************************/
                /***************************************************************/
                if (b_showplanned)
                {
                    // Planned costs - t24 - jobs
                    GetCostsFromJobs("P", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                    // Planned costs - Maintenance actions
                    GetCostsFromMaintenanceActions("P", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }
                
                /*****************************************************************/
                /********** Påløpt og faktura ************************************/
                /*****************************************************************/
                if (b_showincurred || b_showinvoiced)
                {
                    // Executed costs - t24 - work order
                    GetCostsFromJobs("U", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                    // Executed costs - uttak - t135
                    GetCostsFromUttak("U", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }
            }
        }

        /// <summary>
        /// Create a table for additional data with costs
        /// </summary>
        /// <param name="s_tablename">Name of table</param>
        /// <returns>A table for additional costs</returns>
        private DataTable CostTable(string s_tablename)
        {
            // Schema used by CreateDataSet for kostnader and by GetCostData for kostnader_all;
            // CreateDataSet adds the key and expression columns to its copy. Column names match
            // the aliases every query selects.
            return new DataTable(s_tablename)
            {
                Columns =
                {
                    new DataColumn("calltype",typeof(string)),
                    new DataColumn("key",typeof(string)),
                    new DataColumn("bud_objid",typeof(int)),
                    new DataColumn("objectid", typeof(int)),
                    new DataColumn("status_k",typeof(string)),
                    new DataColumn("kommer_fra",typeof(string)),
                    new DataColumn("koststatus",typeof(string)),
                    new DataColumn("koststatus_t",typeof(string)),
                    new DataColumn("resobj_type",typeof(string)),
                    new DataColumn("konto",typeof(string)),
                    new DataColumn("kostnadssted",typeof(string)),
                    new DataColumn("person_k",typeof(string)),
                    new DataColumn("firma_k",typeof(string)),
                    new DataColumn("res_objectid",typeof(int)),
                    new DataColumn("dato",typeof(DateTime)),
                    new DataColumn("oko_aar",typeof(int)),
                    new DataColumn("oko_periode",typeof(int)),
                    new DataColumn("prosj_ref",typeof(string)),
                    new DataColumn("restype",typeof(string)),
                    new DataColumn("kode",typeof(string)),
                    new DataColumn("antall",typeof(int)),
                    new DataColumn("timer",typeof(int)),
                    new DataColumn("lager",typeof(string)),
                    new DataColumn("pris",typeof(double)),
                    new DataColumn("valuta_k",typeof(string)),
                    new DataColumn("merknad",typeof(string)),
                    new DataColumn("jobbnavn",typeof(string)),
                    new DataColumn("k1",typeof(string)),
                    new DataColumn("k2",typeof(string)),
                    new DataColumn("k3",typeof(string)),
                    new DataColumn("k4",typeof(string)),
                    new DataColumn("k5",typeof(string)),
                    new DataColumn("k6",typeof(string)),
                    new DataColumn("k7",typeof(string)),
                    new DataColumn("k8",typeof(string)),
                    new DataColumn("k9",typeof(string)),
                    new DataColumn("k10",typeof(string)),
                    new DataColumn("uts_navn", typeof(string)), 
                    new DataColumn("uts_kategori", typeof(string)), 
                    new DataColumn("bestref_k", typeof(string)), 
                    new DataColumn("bestref_indeks", typeof(int)), 
                    new DataColumn("bilag_objectid", typeof(int)), 
                    new DataColumn("bilag_seq", typeof(int)) 
                }
            };
            
        }

        /// <summary>
        /// Create budget and costs-set
        /// </summary>
        /// <param name="ds">Data set to contain data</param>
        public void CreateDataSet(ref DataSet ds)
        {
            // Prepares ds for budget mode: t85budsjett through cRelTables, the kostnader table
            // with a unique key primary key and expression columns, and the BUDSJETT_KOST relation
            // used by GetParentRow and the Child sums. It does nothing when b_showbudget is false,
            // and any exception is dropped without a message, leaving ds with whatever was added
            // before it.
            try
            {
                if (b_showbudget)
                {
                    DataTable dt_parent = null;

                    // relobj is created only here and disposed in Dispose.
                    relobj = new cRelTables(activeconn);

                    // Budget master
                    relobj.t85budsjett_DataSet(ref ds, "t85budsjett");
                    dt_parent = ds.Tables["t85budsjett"];
                    
                    // Costs
                    DataTable dt_child = CostTable("kostnader");

                    //Expression columns
                    dt_child.Columns.Add("plan_costs", typeof(double), "iif(koststatus='PLAN',pris,0)");
                    // Each expression column copies pris when koststatus has its code and 0
                    // otherwise, so a FAKT row of 400 shows 400 in fakt_costs and 0 in the other
                    // three; the parent sums these through Child in AddSummaryColumns.
                    dt_child.Columns.Add("paal_costs", typeof(double), "iif(koststatus='PALOPT',pris,0)");
                    dt_child.Columns.Add("utf_costs", typeof(double), "iif(koststatus='UTFORT',pris,0)");
                    dt_child.Columns.Add("fakt_costs", typeof(double), "iif(koststatus='FAKT',pris,0)");


                    // key is the primary key, so two rows with the same key value cannot both be
                    // stored; the prefixes such as JOBB1- and BILAG3- keep sources apart, and the
                    // merge in GetCostData matches rows on it.
                    dt_child.Columns["key"].Unique = true;
                    DataColumn[] childpkcolumns = new DataColumn[1];
                    childpkcolumns[0] = dt_child.Columns["key"];
                    dt_child.PrimaryKey = childpkcolumns;

                    ds.Tables.Add(dt_child);

                    // Create relation
                    if (cStartData.CheckModule("PARAM_KONTOOPPFOLGING"))
                    {
                        //Stedsansvarelinker, konto, kostnadssted mot konto, kostnadsstet, dimensjoner og prosj_ref
                        DataColumn[] parentrelcolumns = new DataColumn[8] { dt_parent.Columns["aar"], dt_parent.Columns["periode"], dt_parent.Columns["objid"], 
                        dt_parent.Columns["konto"], dt_parent.Columns["kostnadssted"], dt_parent.Columns["person_k"], dt_parent.Columns["firma_k"], dt_parent.Columns["prosj_ref"] };

                        // With PARAM_KONTOOPPFOLGING a cost links to a budget row only when year,
                        // period, budget object, account, cost place, person, company and project
                        // all match exactly, which is why the queries fill missing values with %
                        // and INTERN.
                        DataColumn[] childrelcolumns = new DataColumn[8] { dt_child.Columns["oko_aar"], dt_child.Columns["oko_periode"], dt_child.Columns["bud_objid"], 
                        dt_child.Columns["konto"], dt_child.Columns["kostnadssted"], dt_child.Columns["person_k"], dt_child.Columns["firma_k"], dt_child.Columns["prosj_ref"] };

                        DataRelation outdr = new DataRelation("BUDSJETT_KOST", parentrelcolumns, childrelcolumns);
                        ds.Relations.Add(outdr);
                        // DataRelation adds a foreign-key constraint by default; with constraint
                        // checks off, cost rows without a parent can stay in the table, where
                        // GetCostData finds them and adds budget rows.
                        ds.EnforceConstraints = false;
                    }
                    else
                    {
                        //Stedsansvarelinker
                        DataColumn[] parentrelcolumns = new DataColumn[3] { dt_parent.Columns["aar"], dt_parent.Columns["periode"], dt_parent.Columns["objid"] };

                        // Without the module only year, period and budget object link a cost to a
                        // budget row.
                        DataColumn[] childrelcolumns = new DataColumn[3] { dt_child.Columns["oko_aar"], dt_child.Columns["oko_periode"], dt_child.Columns["bud_objid"] };
                    
                        DataRelation outdr = new DataRelation("BUDSJETT_KOST", parentrelcolumns, childrelcolumns);
                        ds.Relations.Add(outdr);
                        ds.EnforceConstraints = false;
                    }
                }

            }
            catch (Exception)
            {
            }

            return;
        }

        /// <summary>
        /// Add summary columns
        /// </summary>
        /// <param name="mastertable">Table masterdata</param>
        private void AddSummaryColumns(ref DataTable mastertable)
        {
            // Child refers to the one relation BUDSJETT_KOST; used_costs sums all prices and
            // rest_costs subtracts them from bsum, each null read as 0. Budget 1000 with children
            // 300 PLAN and 450 FAKT gives plan_costs 300, fakt_costs 450, used 750 and rest 250.
            // The Contains check keeps a second call from adding the columns again.
            if (mastertable != null && mastertable.Columns.Contains("plan_costs") == false)
            {
                mastertable.Columns.Add("plan_costs", typeof(double), "ISNULL(Sum(Child.plan_costs),0)");
                mastertable.Columns.Add("paal_costs", typeof(double), "ISNULL(Sum(Child.paal_costs),0)");
                mastertable.Columns.Add("utf_costs", typeof(double), "ISNULL(Sum(Child.utf_costs),0)");
                mastertable.Columns.Add("fakt_costs", typeof(double), "ISNULL(Sum(Child.fakt_costs),0)");
                mastertable.Columns.Add("used_costs", typeof(double), "ISNULL(Sum(Child.pris),0)");
                mastertable.Columns.Add("rest_costs", typeof(double), "ISNULL(bsum,0)-ISNULL(used_costs, 0)");
            }
        }

        /// <summary>
        /// Return budget records on last relevant budgetrevision
        /// </summary>
        /// <param name="s_sql">Where string extended to equip to get correct size down the treestructure</param>
        /// <returns></returns>
        private string BudgetSQL(string s_sql)
        {
            // Reads budget rows of the highest revision per year and period in
            // t245budsjettrevisjon, summing bsum over rows that share the dimension columns, and
            // joins utstyr for names and code columns. s_sql sits between the revision condition
            // and group by, so it must be empty or start with and and end with a space. The order
            // by is what the duplicate check in GetCostData relies on.
            return "select k.objid, k.aar, k.periode, k.rev, k.konto, " +
                "k.kostnadssted, k.firma_k, k.person_k, k.valuta, k.forbrukt, k.prosj_ref, " + s_utssql + @"uts.navn uts_navn, uts.kategori uts_kategori, 
                            k.bsum from (select kost.objid, kost.aar, kost.periode, kost.rev, kost.konto, kost.kostnadssted, kost.firma_k, 
                            kost.person_k, kost.valuta, kost.forbrukt, kost.prosj_ref, sum(" + cDBFunctions.nvl("kost.bsum", "0") + @") bsum 
                            from t85budsjett kost where (kost.aar, kost.periode, kost.rev) in 
                            (select rev.aar, rev.periode, max(rev.rev) rev from t245budsjettrevisjon rev group by rev.aar, rev.periode) " + s_sql + @"group by kost.objid, kost.aar, kost.periode, kost.rev, 
                            kost.konto, kost.kostnadssted, kost.firma_k, kost.person_k, kost.valuta, kost.forbrukt, kost.prosj_ref ) k, utstyr uts where k.objid = uts.objid 
                            order by k.aar, k.periode, k.objid, k.rev, k.konto, k.kostnadssted, k.firma_k, k.person_k";
        }

        /// <summary>
        /// Get budget data
        /// </summary>
        /// <param name="ds">Data set</param>
        /// <param name="s_where">Sql</param>
        /// <param name="s_obj">Equipment to start from</param>
        private void GetBudget(ref DataSet ds, string s_where, string s_obj)
        {

            string s_err = "OK";

            try
            {
                string s_sql = "";

                // The cost filter is reused on t85budsjett by renaming oko_aar and oko_periode;
                // kost.oko_aar = Y becomes kost.aar = Y, since BudgetSQL also aliases the budget
                // table as kost.
                string s_replwhere = s_where;
                s_replwhere = s_replwhere.Replace("oko_aar", "aar");
                s_replwhere = s_replwhere.Replace("oko_periode", "periode");

                if (s_replwhere.Length > 0)
                {
                    s_sql = "and " + s_replwhere + " ";
                }

                //Dersom callingobjektene er satt skal ikke alle budsjetter under summerers for denne budsjettlinjen dra med men en linje
                //per callingobject! Dette må da resolveres senere!
                if (s_obj.Length > 0)
                {
                    // With an object chosen, budgets are read for it and each descendant
                    // separately; otherwise one query reads all budget rows that match the filter.
                    GetObjectBudget(ref ds, s_sql, s_obj);
                }
                else
                {
                    string s_budget = BudgetSQL(s_sql);
                    s_err = activeconn.GetDataSet(ref ds, "t85budsjett", s_budget);

                    if (s_err != "OK")
                    {
                        throw new cDBException(s_err);
                    }
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Get budget data for one budget object
        /// </summary>
        /// <param name="ds">Data set</param>
        /// <param name="s_sql">Sql</param>
        /// <param name="s_budobj">Budget object</param>
        private void GetObjectBudget(ref DataSet ds, string s_sql, string s_budobj)
        {

            string s_err = "OK";

            try
            {
                string s_replwhere = "";

                // s_sql from GetBudget already starts with and, so the object condition is
                // appended after it.
                if (s_sql.Length > 0)
                {
                    s_replwhere = s_sql + " and kost.objid = " + s_budobj + " ";
                }
                else
                {
                    s_replwhere = " and kost.objid = " + s_budobj + " ";
                }

                string s_budget = BudgetSQL(s_replwhere);
                s_err = activeconn.GetDataSet(ref ds, "t85budsjett", s_budget);

                if (s_err != "OK")
                {
                    throw new cDBException(s_err);
                }

                DataSet dsobj = new DataSet();
                // Descendants are found through parent_objid and handled by recursion, depth
                // first: object 10 with children 11 and 12 loads 10, then 11 and its subtree, then
                // 12.
                s_err = activeconn.GetDataSet(ref dsobj, "utstyr", "select objid from utstyr where parent_objid = " + s_budobj);

                foreach (DataRow dr in dsobj.Tables["utstyr"].Rows)
                {
                    GetObjectBudget(ref ds, s_sql, dr["objid"].ToString());
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }

        }

        /// <summary>
        /// A table to store all data with actual costs
        /// </summary>
        /// <returns>A table structure</returns>
        public DataTable CostTable()
        {
            // Public schema for a kostnader table; it matches the private overload except that
            // antall and timer are double here.
            return new DataTable("kostnader")
            {
                Columns =
                {
                    new DataColumn("calltype",typeof(string)),
                    new DataColumn("key",typeof(string)),
                    new DataColumn("bud_objid",typeof(int)),
                    new DataColumn("objectid", typeof(int)),
                    new DataColumn("status_k",typeof(string)),
                    new DataColumn("kommer_fra",typeof(string)),
                    new DataColumn("koststatus",typeof(string)),
                    new DataColumn("koststatus_t",typeof(string)),
                    new DataColumn("resobj_type",typeof(string)),
                    new DataColumn("konto",typeof(string)),
                    new DataColumn("kostnadssted",typeof(string)),
                    new DataColumn("person_k",typeof(string)),
                    new DataColumn("firma_k",typeof(string)),
                    new DataColumn("res_objectid",typeof(int)),
                    new DataColumn("dato",typeof(DateTime)),
                    new DataColumn("oko_aar",typeof(int)),
                    new DataColumn("oko_periode",typeof(int)),
                    new DataColumn("prosj_ref",typeof(string)),
                    new DataColumn("restype",typeof(string)),
                    new DataColumn("kode",typeof(string)),
                    new DataColumn("antall",typeof(double)),
                    new DataColumn("timer",typeof(double)),
                    new DataColumn("lager",typeof(string)),
                    new DataColumn("pris",typeof(double)),
                    new DataColumn("valuta_k",typeof(string)),
                    new DataColumn("merknad",typeof(string)),
                    new DataColumn("jobbnavn",typeof(string)),
                    new DataColumn("k1",typeof(string)),
                    new DataColumn("k2",typeof(string)),
                    new DataColumn("k3",typeof(string)),
                    new DataColumn("k4",typeof(string)),
                    new DataColumn("k5",typeof(string)),
                    new DataColumn("k6",typeof(string)),
                    new DataColumn("k7",typeof(string)),
                    new DataColumn("k8",typeof(string)),
                    new DataColumn("k9",typeof(string)),
                    new DataColumn("k10",typeof(string)),
                    new DataColumn("uts_navn", typeof(string)), 
                    new DataColumn("uts_kategori", typeof(string)), 
                    new DataColumn("bestref_k", typeof(string)), 
                    new DataColumn("bestref_indeks", typeof(int)), 
                    new DataColumn("bilag_objectid", typeof(int)), 
                    new DataColumn("bilag_seq", typeof(int)) 
                }
            };
        }

        /// <summary>
        /// Get project cost data
        /// </summary>
        /// <param name="datads">Data set</param>
        /// <param name="s_prosj_ref">Project reference</param>
        public void GetProjectCostData(ref DataSet datads, string s_prosj_ref)
        {
            // Create where clause with prosjektnr.
            cObject.PanQuery par = new cObject.PanQuery();
            // Filters on a single prosj_ref value through a PanQuery and runs GetCostData in
            // budget mode; datads must already hold the tables and relation from CreateDataSet, as
            // GetCostData reads them by name.
            par.fieldname = "prosj_ref";
            par.fieldvalue = s_prosj_ref;
            ArrayList a_where = new ArrayList();
            a_where.Add(par);

            b_showbudget = true;
            this.a_where = a_where;
            this.a_sort = new ArrayList();

            // Get data
            GetCostData(ref datads);
        }

        /// <summary>
        /// Get equipment/activitydata
        /// </summary>
        /// <param name="datads">Data set</param>
        /// <param name="s_objid">Objectid</param>
        public void GetEquipCostData(ref DataSet datads, string s_objid)
        {
            // s_callingobj makes every all-pass row use this object as bud_objid; the objectid
            // parameter also limits the equipment set to its subtree, and budgets are read for the
            // object and its descendants.
            s_callingobj = s_objid;
            cObject.PanQuery par = new cObject.PanQuery();
            par.fieldname = "objectid";
            par.fieldvalue = s_objid;
            ArrayList a_where = new ArrayList();
            a_where.Add(par);

            b_showbudget = true;
            this.a_where = a_where;
            this.a_sort = new ArrayList();

            // Get data
            GetCostData(ref datads);
        }

        /// <summary>
        /// Get data for a calculation
        /// </summary>
        /// <param name="datads">Dataset used to store calculation data</param>
        /// <param name="b_budget">Budget or costs</param>
        /// <param name="a_w">Where clause</param>
        /// <param name="a_s">Sort clause</param>
        /// <param name="s_showrescode">Show Recourcecode</param>
        /// <param name="s_showstatuscode">Show Recourcestatus</param>
        public void GetSelectedCostData(ref DataSet datads, bool b_budget, ArrayList a_w, ArrayList a_s, string s_showrescode, string s_showstatuscode)
        {
            // The lists are stored for cReportParams, which GetCostData builds from them.
            b_showbudget = b_budget;
            a_where = a_w;
            a_sort = a_s;

            // An empty code keeps the current resource flags; otherwise only the listed letters
            // count, so PR turns personnel and stock on and restype D off.
            if (s_showrescode.Length > 0)
            {
                b_showpers = false;
                b_showres = false;
                b_showdiv = false;
                if (s_showrescode.IndexOf("P") > -1)
                {
                    b_showpers = true;
                }
                if (s_showrescode.IndexOf("R") > -1)
                {
                    b_showres = true;
                }
                if (s_showrescode.IndexOf("D") > -1)
                {
                    b_showdiv = true;
                }
            }

            // A is planned, P incurred and F invoiced; an empty code keeps the current flags. P
            // means incurred here, but personnel in s_showrescode.
            if (s_showstatuscode.Length > 0)
            {
                b_showplanned = false;
                b_showincurred = false;
                b_showinvoiced = false;
                if (s_showstatuscode.IndexOf("A") > -1)
                {
                    b_showplanned = true;
                }
                if (s_showstatuscode.IndexOf("P") > -1)
                {
                    b_showincurred = true;
                }
                if (s_showstatuscode.IndexOf("F") > -1)
                {
                    b_showinvoiced = true;
                }
            }
            
            GetCostData(ref datads);
        }

        public cBudgetCosts(cDBConn conn)
        {
            // Stores the connection and builds the fragments every query embeds: s_prosql looks up
            // names for the pro codes of alias jp, s_prosqlnull gives the same aliases as nulls,
            // and s_utssql the k1..k10 columns.
            activeconn = conn;

            // Each case yields null when the code is null and otherwise the name or description
            // from its lookup table, aliased with the code column's own name.
            s_prosql = "case when jp.pro_code is null then null else (select name from pro where pro_code = jp.pro_code) end as pro_code, " +
                "case when jp.probld_code is null then null else (select name from probld where probld_code = jp.probld_code) end as probld_code, " +
                "case when jp.probldfloor_code is null then null else (select description from probldfloor where probld_code = jp.probld_code and probldfloor_code = jp.probldfloor_code) end as probldfloor_code, " +
                "case when jp.probldrom_code is null then null else (select description from probldrom where probld_code = jp.probld_code and probldrom_code = jp.probldrom_code) end as probldrom_code, " +
                "case when jp.probldflat_code is null then null else (select name from probldflat where probld_code = jp.probld_code and probldflat_code = jp.probldflat_code) end as probldflat_code, " +
                "case when jp.probldzone_code is null then null else (select description from probldzone where probld_code = jp.probld_code and probldzone_code = jp.probldzone_code) end as probldzone_code, " +
                "case when jp.proground_code is null then null else (select name from proground where proground_code = jp.proground_code) end as proground_code, " +
                "case when jp.proland_code is null then null else (select description from proland where proland_code = jp.proland_code) end as proland_code, ";
            s_prosqlnull = " null pro_code, null probld_code, null probldfloor_code, null probldrom_code, null probldflat_code, " +
                           "null probldzone_code, null proground_code, null proland_code, ";

            // UseCodeAndName 1 selects the raw codes, 2 the name of the ancestor at each level,
            // and 3 that ancestor's code and name joined with a dash; any other value leaves
            // s_utssql empty.
            if (cStartData.UseCodeAndName == "1")
            {
                s_utssql = "uts.k1 k1, uts.k2 k2, uts.k3 k3, uts.k4 k4, uts.k5 k5, uts.k6 k6, uts.k7 k7, uts.k8 k8, uts.k9 k9, uts.k10 k10, ";
            }
            else if (cStartData.UseCodeAndName == "2")
            {
                // For level N the sub-select finds utstyr rows of the same category at nivaa N
                // with equal k1..kN, and min(navn) keeps one value when several match.
                s_utssql = "(select min(navn) from utstyr h where h.kategori = uts.kategori and " +
                " h.nivaa = 1 and h.k1 = uts.k1) as k1, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 2 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2) as k2, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 3 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3) as k3, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 4 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4) as k4, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 5 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5) as k5, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 6 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6) as k6, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 7 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7) as k7, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and " +
                " h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8) as k8, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 " +
                " and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9) as k9, " +
                "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 " +
                " and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10) as k10, ";
            }
            else if (cStartData.UseCodeAndName == "3")
            {
                s_utssql = "(select min(k1 || ' - ' || navn) from utstyr h where h.kategori = uts.kategori and " +
                " h.nivaa = 1 and h.k1 = uts.k1) as k1, " +
                "(select min(k2 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 2 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2) as k2, " +
                "(select min(k3 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 3 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3) as k3, " +
                "(select min(k4 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 4 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4) as k4, " +
                "(select min(k5 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 5 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5) as k5, " +
                "(select min(k6 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 6 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6) as k6, " +
                "(select min(k7 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 7 and " +
                " h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7) as k7, " +
                "(select min(k8 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and " +
                " h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8) as k8, " +
                "(select min(k9 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 " +
                " and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9) as k9, " +
                "(select min(k10 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 " +
                " and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10) as k10, ";
            }
        }

        /// <summary>
        /// Constructor to get all relevant data
        /// </summary>
        /// <param name="conn">Active connection</param>
        /// <param name="b_budget">Budget or costs</param>
        /// <param name="a_w">Where clause</param>
        /// <param name="a_s">Sort clause</param>
        public cBudgetCosts(cDBConn conn, bool b_budget, ArrayList a_w, ArrayList a_s)
            : this(conn)
        {
            //Get data
            this.ds_data = new DataSet();
            // CreateDataSet must run before loading when budgets are shown, since GetCostData uses
            // its tables and relation; the empty codes keep every resource and status flag on.
            if (b_budget)
            {
                CreateDataSet(ref this.ds_data);
            }
            GetSelectedCostData(ref this.ds_data, b_budget, a_w, a_s, "", "");
        }

        /// <summary>
        /// Constructor to get relevant data
        /// </summary>
        /// <param name="conn">Active connection</param>
        /// <param name="b_budget">Budget or costs</param>
        /// <param name="a_w">Where clause</param>
        /// <param name="a_s">Sort clause</param>
        /// <param name="s_showrescode">Show code for resource</param>
        /// <param name="s_showstatuscode">Show code for status</param>
        public cBudgetCosts(cDBConn conn, bool b_budget, ArrayList a_w, ArrayList a_s, string s_showrescode, string s_showstatuscode)
            : this(conn)
        {
            //Get data
            this.ds_data = new DataSet();
            // Same order as the four-argument constructor, with the resource and status codes
            // passed through to narrow the queries.
            if (b_budget)
            {
                CreateDataSet(ref this.ds_data);
            }
            GetSelectedCostData(ref this.ds_data, b_budget, a_w, a_s, s_showrescode, s_showstatuscode);
        }

        /// <summary>
        /// Destructor. NOT autocalled! Must call explicitly!
        /// </summary>
        public void Dispose()
        {
            // unregister ref to connection
            activeconn = null;
            // Drops the connection reference and disposes the dataset and the cRelTables object
            // made in CreateDataSet; ds_data is disposed even though DSData handed it out, so
            // callers should not use it afterwards.
            if (ds_data != null)
            {
                ds_data.Dispose();
            }
            if (relobj != null)
            {
                relobj.Dispose();
            }
        }

    }
}
