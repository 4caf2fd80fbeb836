/*
 * Loads one lease contract's invoicing header, checks the contract and its detail rows before
 * invoicing, and writes generated invoice data back to the database. CheckContract sets the target
 * period fields and calls FetchLealeaseData, which caches its result in dt_lealease behind the
 * contractDataFetchedFromDatabase flag. It then runs the lease-level check, SetInvoiceDates and
 * GetDetailData for each header row, and gathers detail-row problems into one message. SaveDataSet
 * and SavePrognoseDataSet write the shared ds_lea dataset either to leaout/leaoutdet or to their
 * _prog forecast tables, then clear it. Results travel as strings, with "OK" meaning success;
 * DatabaseException is thrown internally only to jump to the catch blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;

using FDVUserMessage;
using FDVLib;

using RentalModule;

namespace Invoicing
{
    public partial class Fakturering
    {
        #region FetchLealeaseData

        /// <summary>
        /// Returns "OK" or an error text and fills dt_lealease, nothingToPay and, for customer ID
        /// 5337, contractIsExpired. Once contractDataFetchedFromDatabase is true, later calls
        /// return "OK" at once and leave those fields as they are.
        /// </summary>
        private string FetchLealeaseData()
        {
            string rtn = "OK";

            try
            {
                if (!contractDataFetchedFromDatabase)
                {
                    // The null defaults are nothingtopay 0, lserep_pct 100 and sch_auto 0. The
                    // column enkeltfakturaikkefakturert is 1 when any leaseadd or leasesub row of
                    // the contract has enkeltfaktura 'E' and fakturert null or 'N'. The column
                    // enkeltfaktura is 1 for any 'E' row, whether it has been invoiced or not.
                    string sql = "select lealease.lealease_id, lealease.fsmodule, lealease.ecocompany_code, lealease.lea_type, lealease.lea_status, " +
                                 "lealease.leainv_type, lealease.credit_invvat_code, lealease.credit_ecoact_code, lealease.your_ref, lealease.your_orderer, " +
                                 "lealease.contr_fsuser_code, lealease.lease_ident, lealease.description, lealease.prev_year_amount, lealease.current_year_amount, " +
                                 "lealease.estimated_date, lealease.rent_start_date, lealease.rent_end_date, lealease.expiration_date, lealease.seasoncontract, " +
                                 "lealease.leafreq_type, lealease.day_due, lealease.month_due, lealease.pay_dates, " +
                                 "leaserep.ecorep_id, leaserep.repaddress_id, (select name from ecorep where leaserep.ecorep_id = ecorep.ecorep_id) as rep_name, lealease.turnovercontract, " +
                                 isyDBC.isyNvl("lealease.nothingtopay", "0") + " as nothingtopay, " +
                                 isyDBC.isyNvl("leaserep.lserep_pct", "100") + " as lserep_pct, " +
                                 isyDBC.isyNvl("lealease.sch_auto", "0") + " as sch_auto, " +
                                 "case when exists (select 1 from leaseadd where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' " +
                                 "and " + isyDBC.isyNvl("fakturert", "'N'") + " = 'N' union " +
                                 "select 1 from leasesub where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' " +
                                 "and " + isyDBC.isyNvl("fakturert", "'N'") + " = 'N') " +
                                 "then 1 else 0 end enkeltfakturaikkefakturert, " +
                                 "case when exists (select 1 from leaseadd where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' " +
                                 "union select 1 from leasesub where lealease_id = lealease.lealease_id and enkeltfaktura = 'E') " +
                                 "then 1 else 0 end enkeltfaktura, " +
                                 "lealease.neg_regulation_allowed, lealease.regulation_lower_original , " +
                                 "lealease.sch_cpi_month, " +
                                 "lealease.sch_method,lealease.sch_cost_pct,lealease.sch_pct, lealease.sch_cpi_repeat, lealease.sch_base_month," +
                                 "lealease.sch_base_date,lealease.sch_date_from,lealease.sch_date_to,lealease.sch_master,lealease.next_mrent_date,lealease.sch_mrent_repeat, " +
                                 "lealease.leacpi_type, " +
                                 "lealease.turnover_leaadd_id, lealease.turnover_settlement_leaadd_id,lealease.turnover_pct,lealease.turnover_mag, lealease.turnover_use_mag ";
                    // leastatus is joined only so the where clause can require a non-zero
                    // invoice_flag on the contract's status.
                    string from = "from lealease, leastatus, leaserep ";
                    // *** Kundespesifikk tilpasning.
                    if (cStartData.CustomerID == "5337")
                    {
                        // Dropping leastatus here only works because the where clause below is
                        // also replaced for the same customer; the two overrides must change
                        // together.
                        from = "from lealease, leaserep ";
                    }
                    // Stays empty when approval is not used, so the concatenation below adds no
                    // condition.
                    var lealeaseApprovedStatus = "";
                    if (UseApprovedStatusForLease)
                    {
                        lealeaseApprovedStatus = "lealease.approved = 'J' and ";
                    }
                    // The contract id is fixed, so the result has one row for each leaserep row
                    // whose pay_flag is non-zero. A null invoice_flag or pay_flag counts as 0 and
                    // excludes the row.
                    string where = "where lealease.lealease_id = " + v_lealease_id.ToString() + " and lealease.lealease_id = leaserep.lealease_id and " + lealeaseApprovedStatus + "lealease.lea_status = leastatus.lea_status and " +
                                   isyDBC.isyNvl("leastatus.invoice_flag", "0") + " <> 0 and " + isyDBC.isyNvl("leaserep.pay_flag", "0") + " <> 0";
                    // *** Kundespesifikk tilpasning.
                    if (cStartData.CustomerID == "5337")
                    {
                        where = "where lealease.lealease_id = " + v_lealease_id.ToString() + " and lealease.lealease_id = leaserep.lealease_id and " + isyDBC.isyNvl("leaserep.pay_flag", "0") + " <> 0";
                    }

                    // A new table is created on every uncached fetch, replacing any earlier
                    // contents.
                    dt_lealease = new DataTable("lealease");
                    rtn = ActiveDatabase.DatabaseHandler.GetDataTable(dt_lealease, sql + from + where);
                    if (rtn != "OK")
                    {
                        throw new DatabaseException(rtn);
                    }

                    // Only the first row is read. Any text other than "0" counts as nothing to
                    // pay, for example "1". With no rows, nothingToPay keeps its previous value.
                    if (dt_lealease != null && dt_lealease.Rows.Count > 0)
                    {
                        nothingToPay = dt_lealease.Rows[0]["nothingtopay"].ToString() != "0";
                    }

                    // *** Kundespesifikk tilpasning. Sjekker om kontrakten er utgått
                    if (cStartData.CustomerID == "5337")
                    {
                        if (dt_lealease != null && dt_lealease.Rows.Count > 0)
                        {
                            // Any non-empty expiration_date marks the contract as expired,
                            // whatever date it holds.
                            contractIsExpired = dt_lealease.Rows[0]["expiration_date"].ToString().Length > 0;
                        }
                    }

                    // Set only after a successful load. On an exception the flag stays false, so
                    // the next call queries again.
                    contractDataFetchedFromDatabase = true;
                }
            }
            catch (DatabaseException dbe)
            {
                // Database errors are returned as text rather than rethrown; the caller decides
                // what to show.
                rtn = dbe.DatabaseMessage;
            }
            catch (Exception E)
            {
                rtn = E.Message;
            }

            return rtn;
        }

        #endregion FetchLealeaseData
               
        #region CheckContract
        /* **********************************************
           Sjekk at kontrakten kan fakturerers
          ********************************************** */

        // Sjekk før fakturakjøring:
        // Sjekker om lealease.nothingtopay <> 1 (fordi det kan være skader på lokalene som hindrer at fakturering skjer)
        // (kundespesifikk tilpasning) eller om utløpsdato er tom
        // Hvis en av betingelsene ikke er oppfylt vises en melding og FALSE returneres
        public bool CheckContract(string in_lealease_id, string s_periodtype)
        {
            // Each failure is turned into a DatabaseException so that the single catch below shows
            // it and returns false. true means the lease-level checks passed, even if detail
            // warnings were displayed.
            string rtn = "OK";
            string s_missngdata = "";

            try
            {
                // A non-numeric id makes Convert.ToInt32 throw. The general catch then shows that
                // message and returns false.
                v_lealease_id = Convert.ToInt32(in_lealease_id);
                // The check runs against a fixed first period, January of the current year, rather
                // than a period chosen by the user.
                periodtobeinvoiced = 1;
                invoiceyear = DateTime.Now.Year;
                invoicemonth = 1;

                rtn = FetchLealeaseData();
                // The || short-circuits, so dt_lealease is not read when the fetch failed. An
                // empty result, nothing to pay or expiry each block invoicing.
                if (rtn != "OK" || dt_lealease.Rows.Count == 0 || nothingToPay || contractIsExpired)
                {
                    // Message choice is ordered: customer ID 5337 first, then whether approval
                    // status is in use.
                    if (cStartData.CustomerID == "5337")
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("LEASENOTINVOICEABLE"));
                    if (UseApprovedStatusForLease)
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("LEASENOTINVOICEABLE3"));
                    else
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("LEASENOTINVOICEABLE2"));
                }

                // Always true at this point, because an empty table was rejected above.
                if (dt_lealease.Rows.Count > 0)
                {
                    foreach (DataRow rec_lealease in dt_lealease.Rows)
                    {
                        // Lease-level problems abort at once. Detail-level problems below are only
                        // collected and shown.
                        rtn = CheckValidLeaseData(rec_lealease);
                        if (rtn != "OK")
                        {
                            throw new DatabaseException(rtn);
                        }

                        // The detail loops read dt_leasepro, dt_leaseadd and dt_leasesub as they
                        // stand after GetDetailData(false).
                        rtn = SetInvoiceDates(rec_lealease, false, s_periodtype, false);
                        if (rtn != "OK")
                        {
                            throw new DatabaseException(rtn);
                        }

                        rtn = GetDetailData(false);
                        if (rtn != "OK")
                        {
                            throw new DatabaseException(rtn);
                        }

                        // Problems from all three detail tables are joined with "; " into one
                        // text. For example, two bad rows give "Artskode er ikke satt; Beløp er
                        // ikke satt".
                        foreach (DataRow rec_detail in dt_leasepro.Rows)
                        {
                            rtn = CheckValidDetailData(rec_detail, false);
                            if (rtn != "OK")
                            {
                                s_missngdata += (s_missngdata.Length == 0 ? "" : "; ") + rtn;
                            }
                        }
                        foreach (DataRow rec_detail in dt_leaseadd.Rows)
                        {
                            rtn = CheckValidDetailData(rec_detail, false);
                            if (rtn != "OK")
                            {
                                s_missngdata += (s_missngdata.Length == 0 ? "" : "; ") + rtn;
                            }
                        }
                        foreach (DataRow rec_detail in dt_leasesub.Rows)
                        {
                            rtn = CheckValidDetailData(rec_detail, false);
                            if (rtn != "OK")
                            {
                                s_missngdata += (s_missngdata.Length == 0 ? "" : "; ") + rtn;
                            }
                        }
                        // s_missngdata is not reset per header row. With several leaserep rows,
                        // earlier problems are shown again together with later ones.
                        if (s_missngdata.Length > 0)
                        {
                            cUserMessage.ShowMessage(s_missngdata);
                        }
                    }
                }
            }
            catch (DatabaseException db)
            {
                // Shown via DatabaseMessage, which carries the user text built above.
                cUserMessage.ShowMessage(db.DatabaseMessage);
                return false;
            }
            catch (Exception E)
            {
                cUserMessage.ShowMessage(E.Message);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Checks every required header field instead of stopping at the first gap. A row missing
        /// lea_type and rent_start_date returns "Kontraktstype er ikke satt; Startdato for leie er
        /// ikke satt". It returns "OK" only when nothing is missing.
        /// </summary>
        public static string CheckValidLeaseData(DataRow rec_lealease)
        {
            string rtn = "";

            if (rec_lealease["lea_type"].ToString().Length == 0)
            {
                rtn += (rtn.Length == 0 ? "" : "; ") + "Kontraktstype er ikke satt";
            }
            // Status is not required for customer ID 5337, matching the query that leaves out
            // leastatus for that customer.
            if (rec_lealease["lea_status"].ToString().Length == 0 && cStartData.CustomerID != "5337")
            {
                rtn += (rtn.Length == 0 ? "" : "; ") + "Kontraktsstatus er ikke satt";
            }
            if (rec_lealease["leainv_type"].ToString().Length == 0)
            {
                rtn += (rtn.Length == 0 ? "" : "; ") + "Fakturatype er ikke satt";
            }
            if (rec_lealease["leafreq_type"].ToString().Length == 0)
            {
                rtn += (rtn.Length == 0 ? "" : "; ") + "Betalingstermin er ikke satt";
            }
            if (rec_lealease["rent_start_date"].ToString().Length == 0)
            {
                rtn += (rtn.Length == 0 ? "" : "; ") + "Startdato for leie er ikke satt";
            }
            if (rtn.Length == 0)
            {
                rtn = "OK";
            }

            return rtn;
        }

        /// <summary>
        /// Only customer ID 5337 gets real checks; every other customer always receives "OK".
        /// Problems are collected in the same "; "-joined form as the lease check. b_enkeltfaktura
        /// switches the amount rule to the single-invoice amount.
        /// </summary>
        public static string CheckValidDetailData(DataRow rec_detail, bool b_enkeltfaktura)
        {
            string rtn = "";

            // *** Kundespesifikk tilpasning.
            if (cStartData.CustomerID == "5337")
            {
                // The amount column depends on the row's table: leasepro rows use cost_sq, and
                // rows of any other table use cost_unit.
                string unitfieldname = "cost_unit";
                if (rec_detail.Table.TableName.ToLower() == "leasepro")
                {
                    unitfieldname = "cost_sq";
                }

                // Reading a column by name throws ArgumentException if it is absent, so every
                // detail table passed in must have leaadd_id, ecocost_code, prosj_ref and
                // credit_ecoact_code.
                if (rec_detail["leaadd_id"].ToString().Length == 0)
                {
                    rtn += (rtn.Length == 0 ? "" : "; ") + "Kategori er ikke satt";
                }
                // The rental-object rule applies only to tables that have pro_code. The object
                // counts as missing only when pro_code and all seven location codes are empty.
                if (rec_detail.Table.Columns.Contains("pro_code"))
                {
                    if (rec_detail["pro_code"].ToString().Length == 0)   //Hovedregelen for spesiell kunde
                    {
                        if (rec_detail["probld_code"].ToString().Length == 0
                            && rec_detail["probldfloor_code"].ToString().Length == 0
                            && rec_detail["probldflat_code"].ToString().Length == 0
                            && rec_detail["probldrom_code"].ToString().Length == 0
                            && rec_detail["proground_code"].ToString().Length == 0
                            && rec_detail["proland_code"].ToString().Length == 0
                            && rec_detail["probldzone_code"].ToString().Length == 0)
                        {
                            rtn += (rtn.Length == 0 ? "" : "; ") + "Leieobjekt er ikke satt";
                        }
                    }
                }
                // Either an ecocost_code or a prosj_ref is enough; the message appears only when
                // both are empty.
                if (rec_detail["ecocost_code"].ToString().Length == 0
                    && rec_detail["prosj_ref"].ToString().Length == 0)
                {
                    rtn += (rtn.Length == 0 ? "" : "; ") + "Hverken anlegg eller prosjekt er satt";
                }
                if (rec_detail["credit_ecoact_code"].ToString().Length == 0)
                {
                    rtn += (rtn.Length == 0 ? "" : "; ") + "Artskode er ikke satt";
                }
                if (!b_enkeltfaktura)
                {
                    // For regular invoicing, a value in any one of cost_year, cost_month or the
                    // unit column counts as an amount.
                    if (rec_detail["cost_year"].ToString().Length == 0
                        && rec_detail["cost_month"].ToString().Length == 0
                        && rec_detail[unitfieldname].ToString().Length == 0)
                    {
                        rtn += (rtn.Length == 0 ? "" : "; ") + "Beløp er ikke satt";
                    }
                }
                else
                {
                    // Single invoices are judged only by enkeltbelop, ignoring the periodic amount
                    // columns.
                    if (rec_detail["enkeltbelop"].ToString().Length == 0)
                    {
                        rtn += (rtn.Length == 0 ? "" : "; ") + "Beløp er ikke satt";
                    }
                }

                if (rtn.Length == 0)
                {
                    rtn = "OK";
                }
            }
            else
            {
                rtn = "OK";
            }

            return rtn;
        }
        #endregion CheckContract

        void SetCheckFlag(DataRow dataRowLeaOut)
        {
            // Does nothing unless the contract has at least one lealog row and get_invoice_state
            // returns 0 for this leaout_id and lealease_id. It only changes the DataRow, so the
            // caller must save it afterwards.
            if (HelpClasses.GetDBInt(string.Format("select count(*) from lealog where lealog.lealease_id = {0}", dataRowLeaOut["lealease_id"].ToString())) == 0)
                return;

            // stopp før avregning hvis fakturastatus ikke er 0
            if (HelpClasses.GetDBInt(
                        String.Format("select get_invoice_state({0}, {1}) from dual", 
                        dataRowLeaOut["leaout_id"].ToString(), 
                        dataRowLeaOut["lealease_id"].ToString())) != 0)
                return;

            // Marker avregning
            dataRowLeaOut["check_flag"] = -1;
            // The user and time of marking are recorded alongside the flag value -1.
            dataRowLeaOut["check_id"] = cStartData.JTUser;
            dataRowLeaOut["check_date"] = DateTime.Now;
        }

        #region SaveDataSet

        /// <summary>
        /// Writes ds_lea to leaout and leaoutdet and returns key data for every added or modified
        /// leaout row. It also adds the detail total to invoicedAmount, clears ds_lea, and removes
        /// forecast rows that now have a matching real invoice. Database errors are shown with the
        /// form title and rethrown.
        /// </summary>
        private List<InvoiceKeyData> SaveDataSet()
        {
            List<InvoiceKeyData> savedInvoiceIds = new List<InvoiceKeyData>();

            try
            {
                //Hvis tabellene bare er kopiert fra eksisterende opplysninger, settes riktig id for leaout- og leaoutdet-tabellene her
                if (setLeaOutDetIdWhenSaving)
                {
                    // leaout rows are renumbered first so that found.SequenceId is filled before
                    // the leaoutdet rows look up the same temporary id. Deleted rows are skipped
                    // because their current values cannot be read.
                    foreach (DataRow dr in ds_lea.Tables["leaout"].Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            var tempId = Convert.ToInt32(dr["leaout_id"]);
                            var found = tempLeaOutProgIds.Where(t => t.TempId == tempId).FirstOrDefault();
                            if (found != null)
                            {
                                // Each matched temporary id gets a fresh value from the leaout
                                // sequence, and the mapping object keeps it for the detail rows.
                                found.SequenceId = HelpClasses.NextSequenceId("leaout__leaout_id");
                                dr["leaout_id"] = found.SequenceId;
                            }
                        }
                    }

                    foreach (DataRow dr in ds_lea.Tables["leaoutdet"].Rows)
                    {
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            var tempId = Convert.ToInt32(dr["leaout_id"]);
                            var found = tempLeaOutProgIds.Where(t => t.TempId == tempId).FirstOrDefault();
                            if (found != null)
                            {
                                dr["leaout_id"] = found.SequenceId;
                            }

                            // A leaoutdet_id of 0 marks a new detail row that still needs its own
                            // sequence value.
                            if (dr["leaoutdet_id"].ToString() == "0")
                            {
                                dr["leaoutdet_id"] = HelpClasses.NextSequenceId("leaoutdet__leaoutdet_id");
                            }
                        }
                    }
                }

                // Key data is read before the writes, while RowState still tells Added and
                // Modified rows apart. Unchanged rows are not returned.
                foreach (DataRow dr in ds_lea.Tables["leaout"].Rows)
                {
                    // this also updates invoices
                    if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                    {
                        InvoiceKeyData keyData = new InvoiceKeyData();

                        keyData.InvoiceId = Convert.ToInt32(dr["leaout_id"]);
                        keyData.LealeaseId = Convert.ToInt32(dr["lealease_id"]);
                        keyData.CustomerId = Convert.ToInt32(dr["ecorep_id"]);
                        // DueDate is left at its default when date_due is empty.
                        if (dr["date_due"].ToString().Length > 0)  // might not be added due date yet
                            keyData.DueDate = Convert.ToDateTime(dr["date_due"]);
                        savedInvoiceIds.Add(keyData);
                    }
                }

                // Details are deleted before their headers and inserted after them. As a result,
                // no leaoutdet row is written while its leaout row is missing.
                string rtn = HelpClasses.DeleteFromTable(ds_lea, "leaoutdet");
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }
                
                rtn = HelpClasses.DeleteFromTable(ds_lea, "leaout");
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }
                

                rtn = HelpClasses.UpdateTable(ds_lea, "leaout");
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }

                rtn = HelpClasses.UpdateTable(ds_lea, "leaoutdet");
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }

                rtn = HelpClasses.InsertIntoTable(ds_lea, "leaout");
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }

                rtn = HelpClasses.InsertIntoTable(ds_lea, "leaoutdet");
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }

                //Set check flag on all leaout's in log
                foreach (DataRow dr in ds_lea.Tables["leaout"].Rows)
                {
                    // Runs after the inserts, because get_invoice_state looks at stored data
                    // rather than at ds_lea.
                    SetCheckFlag(dr);
                }
                //must save manually here, will not be saved automatically
                rtn = HelpClasses.UpdateTable(ds_lea, "leaout");
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }

                //Henter ut beløp for alle delposter
                double amount = 0;
                // Each detail row adds its correction amount when one exists, and otherwise its
                // regular amount. For example, det_amount 1000 with det_amount_correction 950 adds
                // 950, and a row with neither adds 0.
                foreach (DataRow dr in ds_lea.Tables["leaoutdet"].Rows)
                {
                    if (dr["det_amount_correction"].ToString().Length > 0)
                    {
                        amount += Convert.ToDouble(dr["det_amount_correction"]);
                    }
                    else if (dr["det_amount"].ToString().Length > 0)
                    {
                        amount += Convert.ToDouble(dr["det_amount"]);
                    }
                }
                // Accumulates across calls, so the total covers every contract saved since
                // invoicedAmount was last reset.
                invoicedAmount += amount; //Buffer amount for output

                // Emptying every table in ds_lea keeps the next contract's rows apart from this
                // one's.
                ds_lea.Clear();

                // Slett prognosedata som er knyttet til samme faktura og fellesdata for leie m.m.
                string deleteleaoutdetprogsql = "delete from leaoutdet_prog where exists (select 1 from leaout_prog where leaout_prog.lealease_id = " + v_lealease_id.ToString() + 
                                                " and leaout_prog.leaout_id = leaoutdet_prog.leaout_id and exists ( select 1 " + " from leaout " +
                                                " where leaout.lealease_id = leaout_prog.lealease_id and leaout.ecorep_id = leaout_prog.ecorep_id and " +
                                                isyDBC.isyNvl(isyDBC.isyDateToInt("leaout.inv_period_from"), "0") + " = " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout_prog.inv_period_from"), "0") + " and " +
                                                isyDBC.isyNvl(isyDBC.isyDateToInt("leaout.inv_period_to"), "0") + " = " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout_prog.inv_period_to"), "0") + " and " +
                                                isyDBC.isyNvl("leaout.year", "0") + " = " + isyDBC.isyNvl("leaout_prog.year", "0") + " and " +
                                                isyDBC.isyNvl("leaout.period", "0") + " = " + isyDBC.isyNvl("leaout_prog.period", "0") + " ) )";
                // Both deletes remove only this contract's forecast rows that match a real leaout
                // row on representative, year, period and period dates. Null dates and numbers
                // compare as 0 on both sides.
                string deleteleaoutprogsql = "delete from leaout_prog where leaout_prog.lealease_id = " + v_lealease_id.ToString() +
                                                " and exists ( select 1 " + " from leaout " +
                                                " where leaout.lealease_id = leaout_prog.lealease_id and leaout.ecorep_id = leaout_prog.ecorep_id and " +
                                                isyDBC.isyNvl(isyDBC.isyDateToInt("leaout.inv_period_from"), "0") + " = " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout_prog.inv_period_from"), "0") + " and " +
                                                isyDBC.isyNvl(isyDBC.isyDateToInt("leaout.inv_period_to"), "0") + " = " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout_prog.inv_period_to"), "0") + " and " +
                                                isyDBC.isyNvl("leaout.year", "0") + " = " + isyDBC.isyNvl("leaout_prog.year", "0") + " and " +
                                                isyDBC.isyNvl("leaout.period", "0") + " = " + isyDBC.isyNvl("leaout_prog.period", "0") + " )";

                // The detail delete finds its rows through leaout_prog, so it must run before the
                // forecast headers are deleted.
                rtn = HelpClasses.RunDeleteCommand(deleteleaoutdetprogsql);
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }
                rtn = HelpClasses.RunDeleteCommand(deleteleaoutprogsql);
                if (rtn != "OK")
                {
                    throw new DatabaseException(rtn);
                }
            }
            catch (DatabaseException db)
            {
                // The message names the method and tables. Rethrowing passes the failure on to the
                // caller after the user has seen it.
                cUserMessage.ShowMessage("Metode Fakturering.SaveDataSet(), lagring av data til LEAOUT + LEAOUTDET: " + db.DatabaseMessage, cStartData.JTFormTitle);
                throw db;
            }

            return savedInvoiceIds;
        }

        #endregion SaveDataSet

        #region SavePrognoseDataSet

        /// <summary>
        /// Mirrors SaveDataSet but targets the _prog tables, using separate sequences. When
        /// existsinleaout is true, nothing is written and ds_lea is only cleared.
        /// </summary>
        private void SavePrognoseDataSet()
        {
            //Hvis skal koprere til prognose, mens beløp allerede er kalkulert i leaout, skal ikke detaljer lagres
            if (!existsinleaout)
            {
                //Hvis tabellene bare er kopiert fra eksisterende opplysninger, settes riktig id for leaout- og leaoutdet-tabellene her
                if (setLeaOutDetIdWhenSaving)
                {
                    // Headers are renumbered before details so each detail row can take its
                    // header's new SequenceId from the shared mapping.
                    foreach (DataRow dr in ds_lea.Tables["leaout"].Rows)
                    {
                        var tempId = Convert.ToInt32(dr["leaout_id"]);
                        var found = tempLeaOutProgIds.Where(t => t.TempId == tempId).FirstOrDefault();
                        if (found != null)
                        {
                            found.SequenceId = HelpClasses.NextSequenceId("leaout_prog__leaout_id");
                            dr["leaout_id"] = found.SequenceId;
                        }
                    }

                    foreach (DataRow dr in ds_lea.Tables["leaoutdet"].Rows)
                    {
                        var tempId = Convert.ToInt32(dr["leaout_id"]);
                        var found = tempLeaOutProgIds.Where(t => t.TempId == tempId).FirstOrDefault();
                        if (found != null)
                        {
                            dr["leaout_id"] = found.SequenceId;
                        }

                        if (dr["leaoutdet_id"].ToString() == "0")
                        {
                            dr["leaoutdet_id"] = HelpClasses.NextSequenceId("leaoutdet_prog__leaoutdet_id");
                        }
                    }
                }

                // The same child-first delete, parent-first update and insert order as
                // SaveDataSet. The second argument redirects each table to its _prog counterpart.
                HelpClasses.DeleteFromTable(ds_lea, "leaoutdet", "leaoutdet_prog");
                HelpClasses.DeleteFromTable(ds_lea, "leaout", "leaout_prog");
                HelpClasses.UpdateTable(ds_lea, "leaout", "leaout_prog");
                HelpClasses.UpdateTable(ds_lea, "leaoutdet", "leaoutdet_prog");
                HelpClasses.InsertIntoTable(ds_lea, "leaout", "leaout_prog");
                HelpClasses.InsertIntoTable(ds_lea, "leaoutdet", "leaoutdet_prog");
            }

            // Cleared in both branches, so ds_lea is empty for the next contract either way.
            ds_lea.Clear();
        }

        #endregion SavePrognoseDataSet

        /// <summary>
        /// Copies rows by column name, so dtTo needs every column of dtFrom. RowState is recreated:
        /// copied unchanged and added rows become Added, modified rows become Modified, and deleted
        /// rows become Deleted.
        /// </summary>
        private void CopyDataTable(DataTable dtFrom, DataTable dtTo)
        {
            foreach (DataRow drFrom in dtFrom.Rows)
            {
                DataRow drTo = dtTo.NewRow();
                // Deleted rows expose only their original values, so those are copied; other rows
                // use their default version.
                DataRowVersion version = drFrom.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default;
                foreach (DataColumn dc in dtFrom.Columns)
                {
                    drTo[dc.ColumnName] = drFrom[dc.ColumnName, version];
                }
                dtTo.Rows.Add(drTo);

                if (drFrom.RowState == DataRowState.Modified)
                {
                    // Accepting first and then SetModified makes the copy Modified, with its
                    // original values equal to the current ones.
                    drTo.AcceptChanges();
                    drTo.SetModified();
                }
                if (drFrom.RowState == DataRowState.Deleted)
                {
                    // Accepting first makes Delete mark the row as Deleted instead of removing it,
                    // so a later delete step can still see it.
                    drTo.AcceptChanges();
                    drTo.Delete();
                }

            }

        }

        #region GenererEnkeltFaktura

        public string GenererEnkeltFaktura(int in_lealease_id, List<InvoiceKeyData> parentInvoices, out bool b_generated, out bool showMessageToUser, bool b_generateinvoice, out double amountExtraInvoices, int invoiceyear, int invoicemonth, out List<InvoiceKeyData> savedInvoiceIds)
        {
            // Uses the v_date_from and v_date_to fields as the period bounds and passes no due
            // date.
            return GenererEnkeltFaktura(in_lealease_id, parentInvoices, out b_generated, out showMessageToUser, b_generateinvoice, out amountExtraInvoices,invoiceyear, invoicemonth, v_date_from, v_date_to, out savedInvoiceIds);
        }

        public string GenererEnkeltFaktura(int in_lealease_id, List<InvoiceKeyData> parentInvoices, out bool b_generated, out bool showMessageToUser, bool b_generateinvoice, out double amountExtraInvoices, int invoiceyear, int invoicemonth, DateTime? periodstart, DateTime? periodend, out List<InvoiceKeyData> savedInvoiceIds, DateTime? dueDate = null)
        {
            // All out values are assigned before the try, so the caller gets defined values even
            // when an exception is caught. savedInvoiceIds stays null on the database-package
            // path.
            string rtn = "OK";
            string rtnReturn = "OK";
            b_generated = false;
            showMessageToUser = false;
            amountExtraInvoices = 0;
            savedInvoiceIds = null;
 
            try
            {
                // brukdatabasepakkeforfakturering selects between building single invoices in code
                // and delegating to the database package.
                if (!brukdatabasepakkeforfakturering)
                {
                    savedInvoiceIds = EnkeltFakturaFromCode(in_lealease_id, parentInvoices, ref b_generated, ref showMessageToUser, b_generateinvoice, ref amountExtraInvoices, invoicemonth, periodstart, periodend, ref rtn, dueDate);
                }
                else
                {
                    EnkeltFakturaFromDatabasePackage(in_lealease_id, b_generateinvoice, ref b_generated, ref rtn);
                }

                rtnReturn = rtn;
            }
            catch (DatabaseException db)
            {
                // Exceptions are turned into their message text, and anything other than "OK"
                // signals failure to the caller.
                rtn = db.DatabaseMessage;
                rtnReturn = rtn;
            }
            catch (Exception E)
            {
                rtn = E.Message;
                rtnReturn = rtn;
            }

            return rtnReturn;
        }

        #endregion GenererEnkeltFaktura
    }
}
